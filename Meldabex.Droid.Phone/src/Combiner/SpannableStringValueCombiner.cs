/*
 * Builds one styled SpannableStringBuilder from the values of a multi-source binding, read left to
 * right. Each string value is appended and becomes the current segment. An int, Color, FontStyle
 * or Typeface value that follows a string puts a size, color, style or typeface span on that
 * segment. Several style values can follow one string, and each one affects only the most recently
 * appended string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using MvvmCross.Binding.Bindings.SourceSteps;
using MvvmCross.Binding.Combiners;

namespace Meldabex.Droid.Phone.Combiner
{
    public class SpannableStringValueCombiner : MvxValueCombiner
    {
        /// <summary>
        /// Typeface span that applies a concrete Typeface object instead of a family name. Neither
        /// override calls the base, so the base's family-name handling is bypassed for both
        /// measuring and drawing.
        /// </summary>
        public class CustomTypefaceSpan : TypefaceSpan
        {
            private Typeface _typeface;

            public CustomTypefaceSpan(Typeface typeface) : base("")
            {
                _typeface = typeface;
            }

            public override void UpdateDrawState(TextPaint ds)
            {
                ds.SetTypeface(_typeface);
            }

            public override void UpdateMeasureState(TextPaint paint)
            {
                paint.SetTypeface(_typeface);
            }
        }

        public override Type SourceType(IEnumerable<IMvxSourceStep> steps)
        {
            return typeof(string);
        }

        public override bool TryGetValue(IEnumerable<IMvxSourceStep> steps, out object value)
        {
            // Materializing the values first means each source step is evaluated exactly once per
            // call.
            var elements = steps.Select(t => t.GetValue()).ToArray();

            var stringBuilder = new SpannableStringBuilder();

            var i = 0;
            // startIndex and length describe the last appended string. A length of 0 means there
            // is no segment for style values to attach to, for example when a size or color comes
            // before any string.
            var length = 0;
            var startIndex = 0;
            while (i <= elements.Count() - 1)
            {
                var element = elements[i];

                if (element != null && element is int)
                {
                    if (length > 0)
                    {
                        // AbsoluteSizeSpan reads the int as a size in pixels. ExclusiveExclusive
                        // keeps text appended later from being pulled into the span.
                        stringBuilder.SetSpan(new AbsoluteSizeSpan((int)element), startIndex, startIndex + length, SpanTypes.ExclusiveExclusive);

                    }
                    i++;
                    continue;
                }
                if (element != null && element is Color)
                {
                    if (length > 0)
                    {
                        stringBuilder.SetSpan(new ForegroundColorSpan((Color)element), startIndex, startIndex + length, SpanTypes.ExclusiveExclusive);
                    }
                    i++;
                    continue;
                }
                if (element != null && element is Converters.FontStyle)
                {
                    if (length > 0)
                    {
                        stringBuilder.SetSpan(new StyleSpan(TypefaceStyleFromFornType((Converters.FontStyle)element)), startIndex, startIndex + length, SpanTypes.ExclusiveExclusive);
                    }
                    i++;
                    continue;
                }
                if (element != null && element is Typeface)
                {
                    if (length > 0)
                    {
                        stringBuilder.SetSpan(new CustomTypefaceSpan(element as Typeface), startIndex, startIndex + length, SpanTypes.ExclusiveExclusive);
                    }
                    i++;
                    continue;
                }
                else if (element != null && element is string)
                {
                    int currentLength = stringBuilder.Length();
                    // The new segment starts at the builder's length before appending. Trace: "Hi
                    // " gives start 0 and length 3; a following 14 sizes 0..3; then "you" gives
                    // start 3 and length 3.
                    startIndex = currentLength == 0 ? 0 : currentLength;
                    stringBuilder.Append(element.ToString());
                    length = element.ToString().Length;
                }
                else if (element != null)
                    length = 0;

                // Strings and other values both reach this point. Any non-string, non-style value
                // has already set length to 0, so style values after it are skipped; a null leaves
                // the current segment styleable.
                i++;
            }

            // Every path reports success. An empty step list yields an empty builder.
            value = stringBuilder;
            return true;
        }

        /// <summary>
        /// Bold and Italic map to the matching TypefaceStyle; every other FontStyle value gives
        /// Normal.
        /// </summary>
        private TypefaceStyle TypefaceStyleFromFornType(Converters.FontStyle type)
        {
            switch (type)
            {
                case Converters.FontStyle.Bold:
                    return TypefaceStyle.Bold;
                case Converters.FontStyle.Italic:
                    return TypefaceStyle.Italic;
            }
            return TypefaceStyle.Normal;
        }
    }
}
