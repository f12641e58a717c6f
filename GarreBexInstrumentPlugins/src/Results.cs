/*
 * Adds or inserts results built from a quantity, a value and a status, and returns the result it
 * created. Each shorter overload sets the quantity to null and the status to Status.NONE.
 */
using System.Collections.Generic;

namespace GarreBex.InstrumentPlugins
{
    public class Results : List<Result>
    {
        public Result Add(string quantity, string value, Status status)
        {
            Result result = new Result() { Quantity = quantity, Value = value, Status = status };
            Add(result);
            return result;
        }

        public Result Add(string value, Status status)
        {
            return Add(null, value, status);
        }

        /// <summary>
        /// With two strings, the first is the quantity; a single string with a status is the value
        /// alone.
        /// </summary>
        public Result Add(string quantity, string value)
        {
            return Add(quantity, value, Status.NONE);
        }

        public Result Add(string value)
        {
            return Add(null, value, Status.NONE);
        }

        public Result Insert(int index, string quantity, string value, Status status)
        {
            Result result = new Result() { Quantity = quantity, Value = value, Status = status };
            // As with List.Insert, an index below 0 or above Count throws.
            Insert(index, result);
            return result;
        }
    }
}
