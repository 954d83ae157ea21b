/*
 * Converts date and number strings between display formats: Western dates to Japanese era text,
 * era text split into parts by fixed positions, "yyyyMMdd" digits to slashed dates, dates to
 * elapsed years or year-month-day spans, and padding or trimming of leading zeros. Most methods
 * return "" for null or empty input. The era splitters return their input unchanged when its
 * length is not the 11 characters that SeirekiToWareki produces.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using System.Globalization;

namespace SlideShowConsole
{
    public class Com
    {
        public static String SYSTEM_NAME = "病院月報 v1.00";
        private MySQL ms = new MySQL();

        public Com()
        {
        }

        /* 文字列変換関連 */
        public string GetEscapeChar(string s1)
        {
            // Each single quote and each comma gets a backslash in front, e.g. "a'b,c" becomes
            // "a\'b\,c"; neither replacement adds the other's character, so the order does not
            // matter.
            s1 = s1.Replace("'", "\\'");
            s1 = s1.Replace(",", "\\,");
            return s1;
        }

        public string SeirekiToWareki(string s1)
        {
            //和暦の処理
            System.Globalization.Calendar JapaneseCalendar = new System.Globalization.JapaneseCalendar();
            // A ja-JP culture using the Japanese calendar makes the "g" format emit the era name
            // and "yy" the year within that era.
            System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("ja-JP");
            ci.DateTimeFormat.Calendar = JapaneseCalendar;

            if (s1 == null || s1.Equals(""))
            { return ""; }

            // Only 10-character input such as "2019/05/01" is converted; it is parsed with the
            // current culture, and the result is an era name followed by "yy年MM月dd日", 11
            // characters in all.
            if (s1.Length != 10) { return s1; }
                        
            string s2 = System.DateTime.Parse(s1).ToString("gyy年MM月dd日", ci);

            return s2;
        }

        public string WarekiToGengo(string s1)
        {
            if (s1 == null || s1.Equals(""))
            {return "";}

            if (s1.Length != 11) { return s1; }

            // In the 11-character era text, positions 0-1 hold the era, 2-3 the year, 5-6 the
            // month and 8-9 the day; the four splitters below cut at these offsets.
            string s2 = s1.Substring(0, 2);

            return s2;
        }


        public string WarekiToYear(string s1)
        {
            if (s1 == null || s1.Equals(""))
            { return ""; }

            if (s1.Length != 11) { return s1; }

            string s2 = s1.Substring(2, 2);

            return s2;
        }

        public string WarekiToMonth(string s1)
        {
            if (s1 == null || s1.Equals(""))
            { return ""; }

            if (s1.Length != 11) { return s1; }

            string s2 = s1.Substring(5, 2);

            return s2;
        }

        public string WarekiToDay(string s1)
        {
            if (s1 == null || s1.Equals(""))
            { return ""; }

            if (s1.Length != 11) { return s1; }

            string s2 = s1.Substring(8, 2);

            return s2;
        }

        public string DateToChar(string s1)
        {
            if (s1 == null || s1.Equals(""))
            { return ""; }

            // Takes characters 0-3, 5-6 and 8-9, so "2024/03/07" becomes "20240307"; there is no
            // length check, and input shorter than 10 characters makes Substring throw.
            string s2 = s1.Substring(0, 4) + s1.Substring(5, 2) + s1.Substring(8, 2);

            return s2;
        }

        public string GetAGE(string s1)
        {
            if (s1 == null || s1.Equals(""))
            { return ""; }
                        
            System.DateTime d_now = System.DateTime.Now;
            System.DateTime d_day = System.DateTime.Parse(s1);
            System.TimeSpan ts = d_now.Subtract(d_day);
            // The elapsed ticks are laid onto a DateTime that starts at 0001/01/01, so Year - 1
            // counts whole years; a birth date later than now gives negative ticks, and the
            // constructor throws.
            int ageYear = new DateTime(ts.Ticks).Year - 1;

            string s2 = ageYear + " 歳";
            return s2;
        }

        //s1が期間（未満）
        public string GetTimeSpan(string s1, string s2, int mode)
        {
            if (s1 == null || s1.Equals(""))
            { return ""; }

            if (s2 == null || s2.Equals(""))
            { return ""; }

            System.DateTime d_now = System.DateTime.Parse(s2);
            System.DateTime d_day = System.DateTime.Parse(s1);

            // This check keeps negative spans away from the DateTime constructor below.
            if (d_now < d_day)
            { return ""; }
            
            System.TimeSpan ts;
            ts = d_now.Subtract(d_day);
            // With 400 days between the dates, the tick DateTime is 0002/02/05, so the years are
            // 1, the months are 1 and the day is 5.
            int ageYear = new DateTime(ts.Ticks).Year - 1;

            int ageMonth = new DateTime(ts.Ticks).Month - 1;
            
            int ageDay = new DateTime(ts.Ticks).Day;

            // Mode 1 gives years only, mode 2 gives "年ヶ月日" text, and any other mode returns "".
            if (mode == 1)
            {
                string s3 = ageYear.ToString() + " 歳";
                return s3;
            }
            else if (mode == 2)
            {
                string s4 = ageYear.ToString() + "年" + ageMonth.ToString() + "ヶ月" + ageDay.ToString() + "日";
                return s4;
            }  

            return "";
        }

        /* 日付関連 */
        //文字でstring→YYYY/MM/DD
        //不正は"*"＋元データ返す
        public string CharToDate(string s1)
        {
            if (s1 == null || s1.Equals(""))
            { return ""; }

            // Only exactly 8 characters in "yyyyMMdd" form are accepted; anything else is returned
            // with a "*" in front.
            if (s1.Length != 8)
            { return "*" + s1; }

            DateTime d1;
            string s2;
            s2 = s1.Substring(0, 4) + "/" + s1.Substring(4, 2) + "/" + s1.Substring(6, 2);

            // TryParse rejects impossible dates, so "20240230" comes back as "*20240230", while
            // "20240307" becomes "2024/03/07".
            if (!DateTime.TryParse(s2, out d1))
            { return "*" + s1; }

            return s2;
        }

        //文字でstring→DATETIME
        public string CharToDateTime(string s1)
        {
            if (s1 == null || s1.Equals(""))
            { return ""; }

            string s2;
            // Needs at least 14 characters in "yyyyMMddHHmmss" form and does not check that the
            // result is a real date or time.
            s2 = s1.Substring(0, 4) + "/" + s1.Substring(4, 2) + "/" + s1.Substring(6, 2) + " " + s1.Substring(8, 2) + ":" + s1.Substring(10, 2) + ":" + s1.Substring(12, 2);

            return s2;
        }

        /* 先頭数値関連 */
        //先頭に0
        public string ZeroPlus(string s1)
        {
            // Pads to a width of 10, e.g. "123" becomes "0000000123"; longer strings are returned
            // unchanged.
            return s1.PadLeft(10, '0');
        }

        //先頭から0を削る
        public string ZeroMinus(string s1)
        {
            if (s1 == null || s1.Equals(""))
            { return ""; }

            // At most 10 leading zeros are removed, so "0000000123" becomes "123" and "000"
            // becomes "".
            for (int i = 1; i <= 10; i++)
            {
                // The length test stops Substring from being called once an all-zero string has
                // been emptied.
                if (s1.Length > 0 && s1.Substring(0, 1).Equals("0"))
                {
                    s1 = s1.Substring(1, s1.Length - 1);
                }
            }
            return s1;
        }
    }
}
