/*
 * Splits a string into lines whose block shape best matches a rectangle, then picks a font
 * width-to-height ratio and a font height for that block. ComosingHorizontalAndVertical tries line
 * counts and font ratios: ComposingByLines splits the text, CalFrameRate scores each split, and
 * CalFontHeight sizes the best one. ComosingVertical instead derives a line count from a given
 * font height and ratio, then splits the text.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace TableTools.Kits
{
    public class StringComposingKit
    {
        double rectangleWidth;
        double rectangleHeight;
        string sourceString;
        /// <summary>
        /// One entry of 1 per byte of the ASCII-encoded text; ComposingByLines sums these to
        /// measure each line.
        /// </summary>
        List<int> steps;
        public StringComposingKit(string text, double rectangleWidth, double rectangleHeight)
        {
            this.sourceString = "";
            steps = new List<int>();
            this.sourceString = text;
            this.steps = CalWordsSteps(text);
            this.rectangleWidth = rectangleWidth;
            this.rectangleHeight = rectangleHeight;
        }
        /// <summary>
        /// Tries line counts from 1 upward with font ratios 0.5 to 0.9 in steps of 0.1. It keeps
        /// the split whose ratio is closest to the rectangle's, and stops once the target ratio is
        /// more than ten times the candidate's.
        /// </summary>
        public void ComosingHorizontalAndVertical(ref double fontHeight, ref double fontRate, ref List<string> mText)
        {

            double averageFrameRate = rectangleWidth / rectangleHeight;
            // A candidate is kept only if its ratio is closer to the target than this starting
            // gap.
            double gap = 100;
            double resultFontRate = 0;
            List<string> resultString = null;
            bool finished = false;
            for (int lines = 0; lines < steps.Count; lines++)
            {
                double tryFontRate = 0.5;
                for (int tryCount = 0; tryCount < 5; tryCount++)
                {
                    List<string> tryString = new List<string>();
                    ComposingByLines(lines + 1, ref tryString);
                    double nowFrameRate = CalFrameRate(tryFontRate, tryString);
                    double nowGap = Math.Abs(averageFrameRate - nowFrameRate);
                    if (nowGap < gap)
                    {
                        gap = nowGap;
                        resultFontRate = tryFontRate;
                        resultString = tryString;
                    }
                    tryFontRate += 0.1;
                    if ((averageFrameRate / nowFrameRate) > 10)
                    {
                        finished = true;
                        break;
                    }
                }
                if (finished)
                {
                    break;
                }
            }
            fontRate = resultFontRate;
            mText = resultString;
            fontHeight = CalFontHeight(averageFrameRate, fontRate, mText);
        }
        public void ComosingVertical(double fontHeight, double fontRate, double HFrameRate,ref List<string> mText)
        {
            int lenth = sourceString.Length;
            double realWidth = fontHeight * fontRate;
            // Total text width divided by the rectangle width left after reserving HFrameRate
            // character widths, rounded up, then used as the line count.
            int column =(int)Math.Ceiling(lenth * realWidth / (rectangleWidth - HFrameRate * realWidth));
            ComposingByLines(column, ref mText);
        }
        List<int> CalWordsSteps(string text)
        {
            List<int> steps = new List<int>();
            if (text.Length == 0)
            {
                return steps;
            }
            ASCIIEncoding instance = new ASCIIEncoding();
            byte[] buffer = instance.GetBytes(text);
            for (int i = 0; i < buffer.Length; i++)
            {
                steps.Add(1);
            }
            return steps;
        }
        void ComposingByLines(int lines, ref List<string> mStrings)
        {
            // Characters per line are rounded up, so the result can have fewer lines than asked.
            // For 10 characters, 6 lines gives 2 per line and only 5 lines, and 3 lines gives 4, 4
            // and 2.
            int lineLenth = (int)Math.Ceiling(sourceString.Length / (lines * 1.0));
            int tryLenth = 0;
            int start = 0;
            for (int i = 0; i < steps.Count; i++)
            {
                tryLenth += steps[i];
                // The last character always closes the final line, which may be shorter.
                if (tryLenth >= lineLenth ||i== steps.Count-1)
                {
                    tryLenth = 0;
                    string temp = "";
                    for (int j = start; j <= i; j++)
                    {
                        temp += sourceString[j].ToString();
                    }
                    mStrings.Add(temp);
                    start = i + 1;
                }
            }
        }
        /// <summary>
        /// Block aspect ratio when each character is frontRate times as wide as tall. It reduces to
        /// longest line times frontRate over line count, so lines of 4, 4 and 2 at 0.5 give 20/30,
        /// about 0.67.
        /// </summary>
        double CalFrameRate(double frontRate,List<string> mStrings)
        {
            double baseHeight = 10;

            double realFontHeight = baseHeight * frontRate;
            double maxWidth = 0;
            for (int i = 0; i < mStrings.Count; i++)
            {
                double tryWidth = mStrings[i].Length * realFontHeight;
                if (tryWidth > maxWidth)
                {
                    maxWidth = tryWidth;
                }
            }
            double result= maxWidth / (mStrings.Count * baseHeight);
            return result;
        }
        double CalFontHeight(double averageFrameRate, double frontRate, List<string> mStrings)
        {
            double rateResult = CalFrameRate(frontRate, mStrings);
            // If the block is wider than the rectangle, the longest line fills the width;
            // otherwise the lines share the height.
            if (rateResult > averageFrameRate)
            {
                int lenth = 0;
                for (int i = 0; i < mStrings.Count; i++)
                {
                    int tlenth = mStrings[i].Length;
                    if (tlenth>lenth)
                    {
                        lenth = tlenth;
                    }
                }
                return rectangleWidth / lenth / frontRate;
            }
            else
            {
                return rectangleHeight / mStrings.Count;
            }
        }

    }
}
