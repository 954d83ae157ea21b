/*
 * Drives PowerPoint as an unattended slide show player, choosing what to show from schedule text
 * files in a "txt" folder beside the executable. Main opens PowerPoint and calls GetAction.
 * GetAction picks a schedule file, and GetScheduleTime matches the current time against its rows.
 * SetAction then either starts a presentation from the "ppt" folder or runs the Windows shutdown
 * command. While a show window is open, RunSlideShow calls GetAction once a second, so the
 * schedule is checked again and a different file replaces the current one. The static fields app,
 * ppt and s_file_path hold the single PowerPoint instance, the open presentation and the file now
 * playing.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using Microsoft.VisualBasic.FileIO;
using System.Text;
using Microsoft.Office.Interop.PowerPoint;

namespace SlideShowConsole
{
    class Program
    {
        //プレゼンテーション（ファイルのパス）
        private static string s_file_path;
        //スライド切替時間
        private static int change_time;
        private static string ExePath;
        private static Application app = null;
        private static Presentation ppt = null;
        private static Com com = new Com();        

        static void Main(string[] args)
        {
            //EXEのあるフォルダの絶対パスを取得
            ExePath = System.Windows.Forms.Application.StartupPath;
            
            //PowerPointを開く
            OpenPpt();

            // This returns only after no slide show window remains, or when nothing was scheduled;
            // PowerPoint is then quit.
            GetAction();

            //PowerPointを終了
            ClosePpt();
        }

        /// <summary>
        /// 再生するスライドショー、時間を決める一連の処理
        /// </summary>
        private static void GetAction()
        {
            // The lookup order is a file named after today's date, then one named after the day of
            // the week, then 基本.txt; the first one found is used.
            DateTime dt = System.DateTime.Now;            
            
            //その日のファイル（年月日）が存在するかチェック
            string[] files_ymd = Directory.GetFiles(ExePath + "\\txt\\", dt.ToString("yyyy年MM月dd日") + ".txt");

            //その日のファイル（年月日）が存在するなら
            if (files_ymd.Length > 0)
            {
                //スケジュールファイル（年月日）よりプレゼンファイルの情報を取得
                GetScheduleTime(dt.ToString("yyyy年MM月dd日") + ".txt");

                return;
            }

            //その日のファイル（曜日）が存在するかチェック
            string[] files_ddd = Directory.GetFiles(ExePath + "\\txt\\", dt.ToString("ddd") + ".txt");

            //その日のファイル（曜日）が存在するなら
            if (files_ddd.Length > 0)
            {
                //スケジュールファイル（曜日）よりプレゼンファイルの情報を取得
                GetScheduleTime(dt.ToString("ddd") + ".txt");

                return;
            }

            //基本ファイルが存在したら
            string[] files_base = Directory.GetFiles(ExePath + "\\txt\\", "基本.txt");

            // If none of the three files exists, nothing is played, and control returns to the
            // caller.
            if (files_base.Length > 0)
            {
                //プレゼンファイルの情報を取得
                GetScheduleTime("基本.txt");
            }            
        }

        /// <summary>
        /// txtファイルよりプレゼンファイルの情報を取得
        /// </summary>
        /// <param name="file">スケジュールファイル</param>
        private static void GetScheduleTime(string file)
        {
            DateTime dt = System.DateTime.Now;
            
            //TextFieldParserクラス（CSVからデータを1行ずつ読み込む）
            try
            {
            // Schedule files are read as Shift_JIS comma-separated rows; the rows are tried in
            // order, and the first that matches wins.
            TextFieldParser parser = new TextFieldParser(ExePath + "\\txt\\" + file, System.Text.Encoding.GetEncoding("shift_jis"));

            //区切り文字を','、フィールドが文字で区切られているならType.Delimited
            parser.TextFieldType = FieldType.Delimited;
            parser.SetDelimiters(",");

            string[] row;

            //CSVファイルの末尾まで繰り返し
            while (!parser.EndOfData)
            {
                //1行読込み
                row = parser.ReadFields();

                //別PC動作のため1列目を分割
                if (row[3].Substring(0, 2) == "C:")
                {
                    //シャットダウンかどうかの判定
                    if (int.Parse(row[0].Substring(0, 2) + row[0].Substring(3, 2)) <= int.Parse(dt.ToString("HHmm")))
                    {
                        //シャットダウン
                        parser.Close();
                        SetAction("2", null, 0);
                        return;
                    }
                }
                //システムの時刻が開始時刻と終了時刻の間なら
                else if (int.Parse(row[0] + row[1]) <= int.Parse(dt.ToString("HHmm")) && int.Parse(dt.ToString("HHmm")) <= int.Parse(row[3] + row[4]))
                {
                    //プレゼンファイルを設定
                    parser.Close();
                    SetAction("1", row[5], int.Parse(row[6]));
                    return;
                }
            }
            parser.Close();
            // When no row matches, Default.ppt plays with 60 seconds per slide.
            SetAction("1", "Default.ppt", 60);
            }
            catch (NullReferenceException)
            {
            }
        }

        /// <summary>
        /// 現在日時より再生するスライドショー、スライドショーを流す動作の判定
        /// </summary>
        /// <param name="action_no">再生の場合1、別PC動作の場合2</param>
        /// <param name="s_file_path">プレゼンファイル</param>
        private static void SetAction(string action_no, String s_file_path, int change_time)
        {
            //ファイルが現在再生中のもの以外であるか判定する
            if(action_no == "1")
            {
                // The once-a-second recheck leads here, but a show restarts only when the chosen
                // file differs from the one playing.
                if (s_file_path != Program.s_file_path) 
                {
                    //設定されたプレゼンファイルを再生
                    Program.s_file_path = s_file_path;
                    // The field is updated before RunSlideShow blocks, so the nested checks inside
                    // that call already treat the new file as current.
                    RunSlideShow(s_file_path, change_time);
                }
            }
            else if (action_no == "2")
            {
                //別PCをシャットダウン
                // "-s" asks Windows to shut down this PC.
                Process.Start("C:\\WINDOWS\\system32\\shutdown.exe", "-s");
            }
        }        

        /*---- PowerPoint ---- */
        //PowerPointを開く
        private static void OpenPpt()
        {
            app = new Application();            
            app.Visible = Microsoft.Office.Core.MsoTriState.msoTrue;

        }

        //PowerPointを終了
        private static void ClosePpt()
        {
            if (app != null)
            {
                app.Quit();
            }
            // Releases the runtime's reference to the PowerPoint COM object after Quit.
            if (app != null && System.Runtime.InteropServices.Marshal.IsComObject(app))
            System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
            app = null;
        }
        
        /* スライドショー開始 */
        //runSlideShow //スライドショーを行う
        private static void RunSlideShow(string s_file, int change_time)//PowerPointのインスタンスが作成されていることを前提としている
        {
            //読み込んだパワーポイントを一旦削除
            if (ppt != null)
            {
                // The previous presentation is closed first, because only one is kept in the ppt
                // field.
                ppt.Close();                
            }
            
            try//スライドショーの実行
            {
                // The file is opened read-only, untitled and with a window.
                ppt = app.Presentations.Open(ExePath + "\\ppt\\" + s_file, Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoTriState.msoTrue, Microsoft.Office.Core.MsoTriState.msoTrue);
     
                // Lists slide numbers 1 to Count, so the transition settings cover every slide;
                // for 5 slides this gives {1,2,3,4,5}.
                int[] SlideID = new int[ppt.Slides.Count];
                for (int i = 0; i < SlideID.Length; i++)
                {
                    SlideID[i] = i + 1;
                }
                SlideRange Slides = ppt.Slides.Range(SlideID);


                //スライドを時間で切り替えるよう設定
                Slides.SlideShowTransition.AdvanceOnTime = Microsoft.Office.Core.MsoTriState.msoTrue;

                //スライドが入れ替わるまでの秒数(既定の場所)
                Slides.SlideShowTransition.AdvanceTime = change_time;

                //PowerPointのアニメーション所作設定
                app.Assistant.On = false;

                //スライドショーの設定を行う
                SlideShowSettings sss = ppt.SlideShowSettings;

                //何枚目の画像から流すか
                sss.StartingSlide = 1;

                //何枚目の画像で終了するか
                sss.EndingSlide = SlideID[SlideID.Length - 1];

                //上で設定したパラメータのまま実行する
                sss.Run();
                
                //スライドショーが終了する
                while (app.SlideShowWindows.Count >= 1)
                {
                    // Polls once a second; GetAction may replace the presentation or start a
                    // shutdown from inside this loop.
                    Thread.Sleep(1000);                    
                    GetAction();
                }
            }
            catch (System.Exception ex)
            {
                // Any failure, including opening a missing file, is printed, and control returns
                // to the caller's loop.
                Console.WriteLine(ex.ToString());
            }

        }
    }    
}
