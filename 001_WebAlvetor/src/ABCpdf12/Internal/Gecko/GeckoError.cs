/*
 * Maps GeckoResult codes to a success check and to user-facing error text built from the string
 * table, optionally appending native error detail.
 */
using System;

namespace WebAlvetor.ABCpdf12.Internal.Gecko
{
    static class GeckoError
    {
        /// <summary>
        /// Determines if a result object indicates successful completion
        /// </summary>
        /// <param name="result">The result to test</param>
        /// <returns>True if the operation succeeded</returns>
        public static Boolean Succeeded(GeckoResult result)
        {
            // Only OK counts as success; every other code, including Retiring, is treated as a
            // failure.
            return (result == GeckoResult.OK);
        }

        /// <summary>
        /// Converts a gecko result into an error message
        /// </summary>
        public static String GetResultMessage(GeckoResult result, String error, GeckoWorker.BaseOptions options)
        {
            String message = null;

            // InitFailed chooses a different message when options names a Gecko preference file.
            // Codes with no case here leave message null, which sends them to the fallbacks below.
            switch (result)
            {
                case GeckoResult.OK:
                    message = StringTable.Get(-1439096630);
                    break;

                case GeckoResult.Fail:
                    message = StringTable.Get(-1439096814);
                    break;

                case GeckoResult.Retiring:
                    message = StringTable.Get(-1439096775);
                    break;

                case GeckoResult.PageLoadFailed:
                    message = StringTable.Get(-1439096765);
                    break;

                case GeckoResult.TimedOut:
                    message = StringTable.Get(-1439095809);
                    break;

                case GeckoResult.Crashed:
                    message = StringTable.Get(-1439096046);
                    break;

                case GeckoResult.InitFailed:
                    if (options != null && !String.IsNullOrEmpty(options.GeckoPrefFile))
                    {
                        message = StringTable.Get(-1439096127);
                    }
                    else
                    {
                        message = StringTable.Get(-1439095970);
                    }
                    break;

                case GeckoResult.RenderFailed:
                    message = StringTable.Get(-1439093349);
                    break;

                case GeckoResult.RenderTerminated:
                    message = StringTable.Get(-1439093331);
                    break;
            }

            // A known code with error text yields the message, a separator and the text. An
            // unknown code falls back to the error text alone, or to a generic message when that
            // text is empty. OK has its own message, so passing it still produces text.
            if (message != null)
            {
                if (!String.IsNullOrEmpty(error))
                {
                    return message + StringTable.Get(-1438961639) + error;
                }
                else
                {
                    return message;
                }
            }
            else if (!String.IsNullOrEmpty(error))
            {
                return error;
            }
            else
            {
                return StringTable.Get(-1439093276);
            }
        }
    }
}
