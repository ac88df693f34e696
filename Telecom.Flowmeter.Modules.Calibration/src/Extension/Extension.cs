/*
 * Reads and writes a component's fraction on an IMethod by matching the component's Res key
 * against the given name.
 */
using System;
using System.Linq;
using Telecom.Flowmeter.Modules.Calibration.Infrastructure;

namespace Telecom.Flowmeter.Modules.Calibration.Extension
{
    internal static class Extension
    {
        public static void SetComponent(this IMethod method, string propertyName, float value)
        {
            if (method == null)
            {
                throw new ArgumentNullException();
            }

            // The first match wins, so a duplicate key updates only the first item. No match
            // leaves every item unchanged.
            var item = method.ComponentItems.FirstOrDefault((e) => { return e.Res == propertyName; });

            item?.SetFraction(value);
        }

        public static float GetComponent(this IMethod method, string propertyName)
        {
            // Any failure yields 0. That covers no match (a null item), duplicate keys
            // (SingleOrDefault throws) and a null method.
            try
            {
                return method.ComponentItems.SingleOrDefault((e) => { return e.Res == propertyName; }).Fraction;
            }
            catch (Exception)
            {
                return 0f;
            }
        }
    }
}
