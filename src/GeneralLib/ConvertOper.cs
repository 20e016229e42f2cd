/*
 * Wraps any value as text and converts it leniently to numbers, booleans, dates and colors, with
 * each failed parse falling back to a default instead of throwing. Static helpers format rounded
 * numbers and percentages, parse minute:second times, count text lines and turn full-width
 * characters into their narrow forms. TimeToSecond and ToColor split their input and reuse the
 * wrapper's ToInt on each piece.
 */
using System;
using System.Text;
using System.Globalization;
using System.Drawing;

namespace GeneralLib
{
    /// <summary>
    /// 将值转换成appoint类型(这个类主要用于在数据库中取出的信息DATAnew对象后，可以搞就行类型转换)
    /// </summary>
    public class ConvertOper
    {
        /// <summary>
        /// Read once, when the type is first used, so a later change of the current culture does
        /// not reach DoNumberString.
        /// </summary>
        public static string NumberDecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

        private string StrValue = "";

        public ConvertOper(object value)
        {
            // Concatenation turns null into an empty string, so every conversion below starts from
            // non-null text.
            StrValue = value + "";
        }
        public static ConvertOper Convert(object value)
        {
            return new ConvertOper(value);
        }
        //得到Value值
        public string Value
        {
            get { return StrValue; }
        }

        public double ToDouble
        {
            get
            {
                double i = 0;
                // Parses with the current culture; on failure TryParse sets the out value to 0,
                // and that is returned.
                Double.TryParse(StrValue, out i);
                return i;
            }
        }

        public float ToFloat
        {
            get
            {
                float i = 0;
                float.TryParse(StrValue, out i);
                return i;
            }
        }

        public int ToInt
        {
            get
            {
                int i = 0;
                int.TryParse(StrValue, out i);
                return i;
            }
        }

        public decimal ToDecimal
        {
            get
            {
                decimal i = 0;
                decimal.TryParse(StrValue, out i);
                return i;
            }
        }

        //转换为布尔型
        public bool ToBoolean
        {
            get
            {
                bool i = false;
                // Falls back to numeric text: "1" gives true, while "2" or "abc" give false.
                if(!bool.TryParse(StrValue, out i))
                    i = ToInt == 1;
                return i;                   
            }
        }

        //转换为长日期型
        public DateTime ToDateTime
        {
            get
            {
                DateTime i = new DateTime();
                DateTime.TryParse(StrValue, out i);
                return i;
            }
        }

        public System.Drawing.Color ToColor
        {
            get
            {
                System.Drawing.Color color = System.Drawing.Color.Black;
                try
                {
                    string[] values = StrValue.Split(',');
                    // "255,0,0" gives red; fewer than three parts, or a component outside 0 to
                    // 255, throws and is swallowed, leaving Black.
                    color = System.Drawing.Color.FromArgb(ConvertOper.Convert(values[0]).ToInt, ConvertOper.Convert(values[1]).ToInt, ConvertOper.Convert(values[2]).ToInt);
                }
                catch { }
                return color;
            }
        }
        /// <summary>
        /// 转换数字型的字符串
        /// </summary>
        public static string DoNumberString(string sNum)
        {
            string value = sNum;
            if (!string.IsNullOrEmpty(sNum))
                value = sNum.Replace(".", NumberDecimalSeparator);
            return value;
        }

        public static double Round45(double val, int digits)
        {
            digits = Math.Abs(digits);
            // Midpoints round away from zero, so 2.5 with 0 digits gives 3, not 2.
            return Math.Round(val, digits, MidpointRounding.AwayFromZero);
        }

        public static string Round45String(double val, int digits)
        {
            // ToString writes the current culture's separator, so that is the point looked for.
            string point = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
            digits = Math.Abs(digits);
            string str = ConvertOper.Round45(val, digits).ToString();
            // Pads to exactly digits decimals: 2.5 with 2 digits prints "2.5", the point sits at
            // 1, so 2-(3-1-1)=1 zero is added, giving "2.50"; 3 with 2 digits has no point and
            // becomes "3.00".
            int indexPoint = str.LastIndexOf(point);
            if (indexPoint < 0)
                if (digits > 0)
                    return str + point + "".PadRight(digits, '0');
                else
                    return str + "".PadRight(digits, '0');
            else
                if (indexPoint > 0)  //小数点前面有值
                    return str + "".PadRight(digits - (str.Length - indexPoint - 1), '0');
                else    //小数点前面没有值
                    return "0" + str + "".PadRight(digits - str.Length, '0');        
        }

        /// <summary>
        /// 得到百分比的结果
        /// </summary>
        public static string GetPercent(double value, double denominator, int dec)
        {
            double numerical = 0;
            // A zero denominator yields 0 instead of infinity or NaN.
            if (denominator != 0)
                numerical = value / denominator;
            else
                numerical = 0;
            // With value 1, denominator 4 and dec 1, the "P1" format gives 25.0 with a percent
            // sign; the Replace removes spaces that some cultures insert.
            return numerical.ToString("P" + dec.ToString()).Replace(" ","");
        }
        /// <summary>
        /// 将"18:28"这样的时间格式转换位int值,单位为秒
        /// </summary>
        public static int TimeToSecond(string timeValue)
        {
            // A bare number counts minutes, e.g. "75" becomes "75:00".
            if (timeValue.IndexOf(":") == -1)
            {
                int time = ConvertOper.Convert(timeValue).ToInt;
                string m = time.ToString().PadLeft(2, '0');
                string s = "00";
                timeValue = m + ":" + s; 
            }
            // Expects non-null text; "18:28" splits into 18 minutes and 28 seconds, returning
            // 18*60+28 = 1108, and "75" becomes 4500.
            string[] values = timeValue.Split(':');
            int second = ConvertOper.Convert(values[1]).ToInt;
            int minute = ConvertOper.Convert(values[0]).ToInt;
            return minute * 60 + second; 
        }

        /// <summary>
        /// 返回字符串的行数
        /// </summary>
        public static int GetStrRows(string s)
        {
            int rows = 1;
            try
            {
                // Turning both break styles into \r first keeps "\r\n" from counting as two
                // breaks, so "a\r\nb\nc" gives 3.
                s = s.Replace("\r\n", "\r");
                s = s.Replace("\n", "\r");
                string[] values = s.Split(new string[] { "\r" }, StringSplitOptions.None);
                rows = values.Length;
            }
            catch { }
            // A null string throws inside the try and leaves the default of 1; empty text also
            // gives 1.
            return rows;  
        }

        /// <summary>
        /// 将全角字符转化半角，如果有空格
        /// </summary>
        public static string ToDBC(string input)
        {
            char[] c = input.ToCharArray();
            for (int i = 0; i < c.Length; i++)
            {
                // Code 12288 becomes an ordinary space (32); codes strictly between 65280 and
                // 65375 shift down by 65248, so 65281 becomes 33.
                if (c[i] == 12288)
                {
                    c[i] = (char)32;
                }
                else if (c[i] > 65280 && c[i] < 65375)
                    c[i] = (char)(c[i] - 65248);
            }
            return new string(c);
        }
    }
}
