/*
 * Compares a threshold with a count of true flags. The first source must be a string holding the
 * threshold, and every later source is a flag. The result is true when the threshold is at most
 * the number of flags that are true. Trace: "2", true, false, true counts 2 and gives 2 <= 2, so
 * the result is true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MvvmCross.Binding.Bindings.SourceSteps;
using MvvmCross.Binding.Combiners;

namespace Meldabex.Droid.Phone.Converters
{
    public class GreaterOrEqualValueCombiner : MvxValueCombiner
    {
        public override Type SourceType(IEnumerable<IMvxSourceStep> steps)
        {
            return typeof(bool);
        }

        public override bool TryGetValue(IEnumerable<IMvxSourceStep> steps, out object value)
        {
            // With no sources there is no threshold, so the result is false.
            if (steps == null || !steps.Any())
            {
                value = false;
                return true;
            }

            var elements = steps.Select(t => t.GetValue()).ToArray();

            var i = 0;
            var number = -1;
            var trueVariablesCount = 0;
            var numberParsed = false;

            while (i <= elements.Count() - 1)
            {
                var element = elements[i];

                if (i == 0)
                {
                    // A non-string first value becomes null through the as cast, so TryParse fails
                    // and the final result is false.
                    numberParsed = Int32.TryParse(element as string, out number);
                }
                else
                {
                    try
                    {
                        // A value that is not a bool throws InvalidCastException, which the empty
                        // catch absorbs, so that value is simply not counted.
                        if (element != null && (bool)element)
                            trueVariablesCount++;
                    }
                    catch
                    {

                    }
                }

                i++;
            }

            // A threshold of 0 or less is met even when no flag is true.
            value = numberParsed ? number <= trueVariablesCount : false;
            return true;
        }
    }
}
