// Stands in for Microsoft PowerPoint, a host program reached through COM that these machines do
// not have. It holds only the members that SlideShowConsole calls, reads no slides (a presentation
// has one slide), and writes one line to the console for each open, run, close and quit, so that
// a person sees what the program asked of PowerPoint. A show's window counts in SlideShowWindows
// until its slides' seconds have passed or its presentation is closed.
using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Office.Core;

namespace Microsoft.Office.Core
{
    public enum MsoTriState { msoTrue = -1, msoFalse = 0 }
}

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Application
    {
        internal List<Presentation> shows = new List<Presentation>();
        public MsoTriState Visible { get; set; }
        public Presentations Presentations { get { return new Presentations(this); } }
        public Assistant Assistant { get; } = new Assistant();
        public SlideShowWindows SlideShowWindows { get { return new SlideShowWindows(this); } }

        public void Quit()
        {
            Console.WriteLine("PowerPoint: quit");
        }
    }

    public class Assistant
    {
        public bool On { get; set; }
    }

    public class Presentations
    {
        private Application app;
        internal Presentations(Application app) { this.app = app; }

        public Presentation Open(string FileName, MsoTriState ReadOnly, MsoTriState Untitled, MsoTriState WithWindow)
        {
            if (!File.Exists(FileName)) throw new FileNotFoundException("PowerPoint can't open " + FileName, FileName);
            Console.WriteLine("PowerPoint: open " + FileName);
            return new Presentation(app, FileName);
        }
    }

    public class Presentation
    {
        private Application app;
        internal string name;
        internal DateTime showEnd;
        public Slides Slides { get; } = new Slides();
        public SlideShowSettings SlideShowSettings { get; }

        internal Presentation(Application app, string name)
        {
            this.app = app;
            this.name = name;
            SlideShowSettings = new SlideShowSettings(this);
        }

        internal void Run(int slides)
        {
            int seconds = (int)Slides.transition.AdvanceTime;
            Console.WriteLine("PowerPoint: run " + name + ", " + slides + " slides, " + seconds + " s a slide");
            showEnd = DateTime.Now.AddSeconds(slides * seconds);
            app.shows.Add(this);
        }

        public void Close()
        {
            Console.WriteLine("PowerPoint: close " + name);
            app.shows.Remove(this);
        }
    }

    public class Slides
    {
        internal SlideShowTransition transition = new SlideShowTransition();
        public int Count { get { return 1; } }

        public SlideRange Range(int[] Index)
        {
            return new SlideRange { SlideShowTransition = transition };
        }
    }

    public class SlideRange
    {
        public SlideShowTransition SlideShowTransition { get; internal set; }
    }

    public class SlideShowTransition
    {
        public MsoTriState AdvanceOnTime { get; set; }
        public float AdvanceTime { get; set; }
    }

    public class SlideShowSettings
    {
        private Presentation ppt;
        internal SlideShowSettings(Presentation ppt) { this.ppt = ppt; }
        public int StartingSlide { get; set; }
        public int EndingSlide { get; set; }

        public void Run()
        {
            ppt.Run(EndingSlide - StartingSlide + 1);
        }
    }

    public class SlideShowWindows
    {
        private Application app;
        internal SlideShowWindows(Application app) { this.app = app; }

        public int Count
        {
            get { return app.shows.FindAll(p => p.showEnd > DateTime.Now).Count; }
        }
    }
}
