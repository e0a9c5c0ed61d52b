using Android.Views.Animations;

namespace LandeTro
{
    class ReadWriteErrorChecker
    {
        //compares results after write; if both results are null and the error flag is set
        //the counter of read/write errors is increased
        public static CompareResult CheckError(byte[] firstArray, byte[] secondArray, int i, int errorCounter, bool writeReadErrorFlag)
        {
            CompareResult compareResult = new CompareResult();
            if (firstArray != null)
            {
                //this allows to break the loop in main activity
                compareResult.BreakLoopNotNullOrTrue = true;
            }
            // The counter only grows when both arrays are null on a later pass (i above 0) and the
            // caller has the error flag set. The first pass never counts.
            if ((i != 0 && secondArray == null && firstArray == null) && writeReadErrorFlag == true)
            {
                errorCounter++;
                compareResult.ErrorCounter = errorCounter;

            }
            //if previous after write is null and new after write is not null then this is not read/write error
            if (((i != 0 && secondArray != null) || firstArray != null))
            {
                // Any non-null result clears the count, even if it was raised just above.
                compareResult.ErrorCounter = 0;
            }
            //if error counter gets more than 3 then the counter is reset and the loop has to be broken
            if (errorCounter > 3)
            {
                compareResult.ErrorCounter = 0;
                compareResult.BreakLoopCounterFull = true;
            }
            return compareResult;

        }

        /// <summary>
        /// Same rules as the array overload, with false playing the part of null. Its limit is
        /// lower: the third failure in a row breaks the loop.
        /// </summary>
        public static CompareResult CheckError(bool firstArgument, bool secondArgument, int i, int errorCounter, bool writeReadErrorFlag)
        {
            CompareResult compareResult = new CompareResult();
            if (firstArgument)
            {
                //this allows to break the loop in main activity
                compareResult.BreakLoopNotNullOrTrue = true;
            }
            if ((i != 0 && secondArgument == false && firstArgument == false) && writeReadErrorFlag == true)
            {
                errorCounter++;
                compareResult.ErrorCounter = errorCounter;

            }
            //if previous after write is false and new after write is true then this is not read/write error
            if (((i != 0 && secondArgument == true) || firstArgument))
            {
                compareResult.ErrorCounter = 0;
            }
            //if error counter gets more than 2 then the counter is reset and the loop has to be broken
            if (errorCounter > 2)
            {
                compareResult.ErrorCounter = 0;
                compareResult.BreakLoopCounterFull = true;
            }
            return compareResult;
        } 
        /// <summary>
        /// Same rules again for any object, with the same limit of more than 2 as the bool
        /// overload.
        /// </summary>
        public static CompareResult CheckError(object firstObject, object secondObject, int i, int errorCounter, bool writeReadErrorFlag)
        {
            CompareResult compareResult = new CompareResult();
            if (firstObject != null)
            {
                //this allows to break the loop in main activity
                compareResult.BreakLoopNotNullOrTrue = true;
            }
            if ((i != 0 && secondObject == null && firstObject == null) && writeReadErrorFlag == true)
            {
                errorCounter++;
                compareResult.ErrorCounter = errorCounter;

            }
            //if previous after write is null and new after write is not null then this is not read/write error
            if (((i != 0 && secondObject != null) || firstObject != null))
            {
                compareResult.ErrorCounter = 0;
            }
            //if error counter gets more than 2 then the counter is reset and the loop has to be broken
            if (errorCounter > 2)
            {
                compareResult.ErrorCounter = 0;
                compareResult.BreakLoopCounterFull = true;
            }
            return compareResult;
        }
    }
}
