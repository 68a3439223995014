// Stand-in for Android.Text, Android.Text.Style, Android.Text.Method, Java.Lang.ICharSequence and TextView's styled text of Xamarin.Android (not served here): written from this app's callers.
using System;
using System.Collections.Generic;
using System.Net;
using System.Text.RegularExpressions;
using Android.Graphics;
using Android.Runtime;
using Android.Views;

namespace Java.Lang
{
    /// <summary>Readable text: its characters and their count.</summary>
    public partial interface ICharSequence : IJavaObject
    {
        int Length();

        char CharAt(int index);

        ICharSequence SubSequence(int start, int end);
    }

    public sealed partial class String : Object, ICharSequence
    {
        private readonly string _value;

        public String(string value)
        {
            _value = value ?? string.Empty;
        }

        public int Length() => _value.Length;

        public char CharAt(int index) => _value[index];

        public ICharSequence SubSequence(int start, int end) => new String(_value.Substring(start, end - start));

        public override string ToString() => _value;
    }
}

namespace Android.Text
{
    [Flags]
    public enum SpanTypes
    {
        InclusiveExclusive = 17,
        InclusiveInclusive = 18,
        ExclusiveExclusive = 33,
        ExclusiveInclusive = 34
    }

    /// <summary>One style laid over a range of a text.</summary>
    public sealed partial class TextSpan
    {
        public TextSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            What = what;
            Start = start;
            End = end;
            Flags = flags;
        }

        public Java.Lang.Object What { get; }

        public int Start { get; }

        public int End { get; }

        public SpanTypes Flags { get; }
    }

    /// <summary>Text with styles (spans) over ranges of it.</summary>
    public partial interface ISpanned : Java.Lang.ICharSequence
    {
        IReadOnlyList<TextSpan> Spans { get; }
    }

    public partial interface ISpannable : ISpanned
    {
        void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
    }

    /// <summary>A text whose characters are fixed and whose spans can be added.</summary>
    public partial class SpannableString : Java.Lang.Object, ISpannable
    {
        private readonly string _text;
        private readonly List<TextSpan> _spans = new List<TextSpan>();

        public SpannableString(string source)
        {
            _text = source ?? string.Empty;
        }

        public SpannableString(Java.Lang.ICharSequence source)
        {
            _text = source?.ToString() ?? string.Empty;
            if (source is ISpanned spanned)
                _spans.AddRange(spanned.Spans);
        }

        public IReadOnlyList<TextSpan> Spans => _spans;

        public int Length() => _text.Length;

        public char CharAt(int index) => _text[index];

        public Java.Lang.ICharSequence SubSequence(int start, int end) => SpannedText.Slice(_text, _spans, start, end);

        /// <summary>As Android: a range outside the text throws.</summary>
        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end > _text.Length || start > end)
                throw new IndexOutOfRangeException($"setSpan ({start} ... {end}) ends beyond length {_text.Length}");
            _spans.Add(new TextSpan(what, start, end, flags));
        }

        public override string ToString() => _text;
    }

    /// <summary>A text whose characters and spans can both be added to.</summary>
    public partial class SpannableStringBuilder : Java.Lang.Object, ISpannable
    {
        private readonly System.Text.StringBuilder _text = new System.Text.StringBuilder();
        private readonly List<TextSpan> _spans = new List<TextSpan>();

        public SpannableStringBuilder()
        {
        }

        public SpannableStringBuilder(Java.Lang.ICharSequence text)
        {
            Append(text);
        }

        public IReadOnlyList<TextSpan> Spans => _spans;

        public int Length() => _text.Length;

        public char CharAt(int index) => _text[index];

        public Java.Lang.ICharSequence SubSequence(int start, int end) => SpannedText.Slice(_text.ToString(), _spans, start, end);

        public SpannableStringBuilder Append(string text)
        {
            _text.Append(text);
            return this;
        }

        /// <summary>Appends the text with its spans, moved to where the text lands.</summary>
        public SpannableStringBuilder Append(Java.Lang.ICharSequence text)
        {
            var offset = _text.Length;
            _text.Append(text?.ToString());
            if (text is ISpanned spanned)
            {
                foreach (var span in spanned.Spans)
                    _spans.Add(new TextSpan(span.What, span.Start + offset, span.End + offset, span.Flags));
            }
            return this;
        }

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end > _text.Length || start > end)
                throw new IndexOutOfRangeException($"setSpan ({start} ... {end}) ends beyond length {_text.Length}");
            _spans.Add(new TextSpan(what, start, end, flags));
        }

        public override string ToString() => _text.ToString();
    }

    internal static partial class SpannedText
    {
        /// <summary>The characters from start to end, with the parts of the spans that fall in them.</summary>
        public static SpannableString Slice(string text, IEnumerable<TextSpan> spans, int start, int end)
        {
            var slice = new SpannableString(text.Substring(start, end - start));
            foreach (var span in spans)
            {
                var from = Math.Max(span.Start, start);
                var to = Math.Min(span.End, end);
                if (from < to)
                    slice.SetSpan(span.What, from - start, to - start, span.Flags);
            }
            return slice;
        }
    }

    /// <summary>HTML made into text: paragraphs and line breaks become new lines, tags go, entities are decoded.</summary>
    public static partial class Html
    {
        public static ISpanned FromHtml(string source)
        {
            var text = source ?? string.Empty;
            text = Regex.Replace(text, @"\s+", " ");
            text = Regex.Replace(text, @"<br\s*/?>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"</p\s*>", "\n\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, @"<[^>]*>", string.Empty);
            text = WebUtility.HtmlDecode(text).Trim();
            return new SpannableString(text);
        }
    }

    /// <summary>The paint a span styles text with.</summary>
    public partial class TextPaint : Paint
    {
        public bool UnderlineText { get; set; }

        public int LinkColor { get; set; }
    }

    /// <summary>A text view's new text, as its TextChanged event tells it.</summary>
    public partial class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text)
        {
            Text = text;
        }

        public IEnumerable<char> Text { get; }
    }
}

namespace Android.Text.Style
{
    public abstract partial class CharacterStyle : Java.Lang.Object
    {
    }

    public partial class ForegroundColorSpan : CharacterStyle
    {
        public ForegroundColorSpan(Color color)
        {
            ForegroundColor = color.ToArgb();
        }

        public ForegroundColorSpan(int color)
        {
            ForegroundColor = color;
        }

        public int ForegroundColor { get; }
    }

    /// <summary>A text size in pixels.</summary>
    public partial class AbsoluteSizeSpan : CharacterStyle
    {
        public AbsoluteSizeSpan(int size)
        {
            Size = size;
        }

        public int Size { get; }
    }

    /// <summary>A part of a text that reacts to a tap (through a LinkMovementMethod).</summary>
    public abstract partial class ClickableSpan : CharacterStyle
    {
        public abstract void OnClick(View widget);

        /// <summary>Links are underlined, as Android draws them.</summary>
        public virtual void UpdateDrawState(TextPaint ds)
        {
            ds.UnderlineText = true;
        }
    }
}

namespace Android.Text.Method
{
    /// <summary>How a text view moves through its text and reacts to taps.</summary>
    public partial interface IMovementMethod : IJavaObject
    {
    }

    /// <summary>Lets the clickable spans of a text view receive taps.</summary>
    public partial class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static IMovementMethod Instance { get; } = new LinkMovementMethod();
    }
}

namespace Android.Widget
{
    public partial class TextView
    {
        private Java.Lang.ICharSequence _textFormatted;

        public enum BufferType
        {
            Normal = 0,
            Spannable = 1,
            Editable = 2
        }

        /// <summary>The colour of the text, as ARGB.</summary>
        public int CurrentTextColor { get; private set; } = Color.Black.ToArgb();

        /// <summary>Extra space between letters, in ems.</summary>
        public float LetterSpacing { get; set; }

        public bool Clickable { get; set; }

        public Android.Text.Method.IMovementMethod MovementMethod { get; set; }

        public BufferType TextBufferType { get; private set; }

        /// <summary>The text with its spans; setting it sets Text to its characters.</summary>
        public Java.Lang.ICharSequence TextFormatted
        {
            get => _textFormatted != null && _textFormatted.ToString() == Text ? _textFormatted : Text == null ? null : new Java.Lang.String(Text);
            set
            {
                _textFormatted = value;
                Text = value?.ToString();
            }
        }

        public void SetTextColor(Color color) => CurrentTextColor = color.ToArgb();

        public void SetText(Java.Lang.ICharSequence text, BufferType type)
        {
            TextFormatted = text;
            TextBufferType = type;
        }
    }
}
