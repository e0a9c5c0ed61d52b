/*
 * Carries one ReadWriteErrorChecker.CheckError outcome back to the calling loop: the new error
 * count, an error flag, and two stop signals, one for a non-null or true first value and one for a
 * count past its limit.
 */
using Android.OS;
using Android.Util;
using Java.Util;

namespace LandeTro
{
    class CompareResult
    {
        private int errorCounter;
        private bool writeReadErrorFlag;
        private bool breakLoopNotNullOrTrue;
        private bool breakLoopCounterFull;

        public int ErrorCounter { get => errorCounter; set => errorCounter = value; }
        public bool WriteReadErrorFlag { get => writeReadErrorFlag; set => writeReadErrorFlag = value; }
        public bool BreakLoopNotNullOrTrue { get => breakLoopNotNullOrTrue; set => breakLoopNotNullOrTrue = value; }
        public bool BreakLoopCounterFull { get => breakLoopCounterFull; set => breakLoopCounterFull = value; }

        /// <summary>
        /// Sets the count through its property and the flag through its field; both stop signals
        /// stay false.
        /// </summary>
        public CompareResult(int errorCounter, bool writeReadErrorFlag)
        {
            this.ErrorCounter = errorCounter;
            this.writeReadErrorFlag = writeReadErrorFlag;
        }

        public CompareResult()
        {
        }
    }
}
