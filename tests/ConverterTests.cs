/*
 * Each test builds one converter or combiner and checks its output for chosen inputs. Convert
 * calls it with object as the target type and the invariant culture, so results do not depend on
 * the device's culture. Combine wraps each value in a Step source step and requires TryGetValue to
 * succeed. The outputs checked are colours, visibility values, padding, a bool and a styled
 * string.
 */
using System.Globalization;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Meldabex.API.Models;
using Meldabex.API.Models.Orders;
using Meldabex.Core.ViewModels.Main.Items.ClosestMatch;
using Meldabex.Droid.Phone.Combiner;
using Meldabex.Droid.Phone.Converters;
using Meldabex.Droid.Phone.Converters.Match;
using Meldabex.Droid.Phone.Converters.Tables;
using MvvmCross.Binding.Bindings.SourceSteps;
using MvvmCross.Binding.Combiners;
using MvvmCross.Converters;
using MvvmCross.UI;
using Xunit;
using static Meldabex.Core.ViewModels.Frames.ScoreFrame;

namespace Meldabex.Tests;

/// <summary>Meldabex.Droid.Phone's value converters and combiners, through Convert as a binding calls them.</summary>
public class ConverterTests
{
    private static object Convert(IMvxValueConverter converter, object value, object parameter = null)
        => converter.Convert(value, typeof(object), parameter, CultureInfo.InvariantCulture);

    /// <summary>
    /// Fails the test at once if the combiner declines to produce a value.
    /// </summary>
    private static object Combine(IMvxValueCombiner combiner, params object[] values)
    {
        Assert.True(combiner.TryGetValue(values.Select(v => (IMvxSourceStep)new Step(v)).ToList(), out var value));
        return value;
    }

    /// <summary>
    /// A source step that always returns the value it was built with.
    /// </summary>
    private sealed class Step : IMvxSourceStep
    {
        private readonly object _value;

        public Step(object value)
        {
            _value = value;
        }

        public object GetValue() => _value;
    }

    [Fact]
    public void Team_name_colour_is_full_for_our_win_and_a_draw_and_faded_otherwise()
    {
        var converter = new TeamFontColorValueConverter();
        var full = new Color(47, 47, 60);
        // The same colour with alpha 51, out of 255.
        var faded = new Color(47, 47, 60, 51);

        // Parameter true: our team plays at home (First); false: away (Second).
        Assert.Equal(full, Convert(converter, WinType.First, true));
        Assert.Equal(faded, Convert(converter, WinType.Second, true));
        Assert.Equal(full, Convert(converter, WinType.Second, false));
        Assert.Equal(faded, Convert(converter, WinType.First, false));
        Assert.Equal(full, Convert(converter, WinType.Nobody, true));
        // Without the side, only a draw stays full.
        Assert.Equal(faded, Convert(converter, WinType.First));
        Assert.Equal(full, Convert(converter, WinType.Nobody));
    }

    [Fact]
    public void Tour_styled_cards_get_white_text_and_tint_while_default_tours_keep_the_given_colour()
    {
        var text = new TourStyleTextColorValueConverter();
        // For the default style, the parameter text is parsed as the colour; a styled tour ignores
        // it and gives white.
        Assert.Equal(Color.ParseColor("#2E2F3D"), Convert(text, TourStyle.Default, "#2E2F3D"));
        Assert.Equal(Color.White, Convert(text, TourStyle.ChampionsLeague, "#2E2F3D"));

        var tint = new TourStyleImageColorValueConverter();
        // The tint comes back as a ColorStateList, so its default colour is compared as ARGB.
        Assert.Equal(Color.Black.ToArgb(), ((Android.Content.Res.ColorStateList)Convert(tint, TourStyle.Default)).DefaultColor);
        Assert.Equal(Color.White.ToArgb(), ((Android.Content.Res.ColorStateList)Convert(tint, TourStyle.Supercup)).DefaultColor);
    }

    [Fact]
    public void Table_rows_of_the_accented_team_are_blue()
    {
        var converter = new AccentTextColorValueConverter();
        Assert.Equal(new Color(0, 158, 225), Convert(converter, true));
        Assert.Equal(new Color(109, 109, 118), Convert(converter, false));
    }

    [Fact]
    public void Each_tournament_logo_shows_only_for_its_own_tour_style()
    {
        var logos = new (IMvxValueConverter Converter, TourStyle Style)[]
        {
            (new ChampionsTourLogoValueConverter(), TourStyle.ChampionsLeague),
            (new EuropeTourLogoValueConverter(), TourStyle.ChampionsEurope),
            (new RussiaCupLogoValueConverter(), TourStyle.RussianCup),
            (new SupercubokLogoValueConverter(), TourStyle.Supercup),
        };
        foreach (var (converter, ownStyle) in logos)
        {
            // Every logo converter is checked against every style: it is visible for its own style
            // and collapsed for the other four.
            foreach (var style in new[] { TourStyle.Default, TourStyle.ChampionsLeague, TourStyle.ChampionsEurope, TourStyle.RussianCup, TourStyle.Supercup })
                Assert.Equal(style == ownStyle ? MvxVisibility.Visible : MvxVisibility.Collapsed, Convert(converter, style));
        }
        // The extra space under the score is there for every style but the default one.
        Assert.Equal(MvxVisibility.Collapsed, Convert(new SpecialSpaceValueConverter(), TourStyle.Default));
        Assert.Equal(MvxVisibility.Visible, Convert(new SpecialSpaceValueConverter(), TourStyle.ChampionsEurope));
    }

    [Fact]
    public void Closest_match_second_button_is_collapsed_only_without_a_button()
    {
        var converter = new SecondaryButtonTypeVisibilityValueConverter();
        Assert.Equal(MvxVisibility.Collapsed, Convert(converter, SecondButtonType.NoButton));
        Assert.Equal(MvxVisibility.Visible, Convert(converter, SecondButtonType.BuyTickets));
        Assert.Equal(MvxVisibility.Visible, Convert(converter, SecondButtonType.Translation));
    }

    [Fact]
    public void Ticket_views_show_for_tickets_and_the_reversed_ones_for_subscriptions()
    {
        var converter = new TicketTypeVisibilityValueConverter();
        Assert.Equal(ViewStates.Visible, Convert(converter, TicketType.Ticket));
        Assert.Equal(ViewStates.Gone, Convert(converter, TicketType.Abon));
        // The text parameter "true", in either case, reverses the result: a ticket's view is gone
        // and a parking ticket's view shows.
        Assert.Equal(ViewStates.Gone, Convert(converter, TicketType.Ticket, "true"));
        Assert.Equal(ViewStates.Visible, Convert(converter, TicketType.Parking, "True"));
        // A parameter that is no bool text does not reverse.
        Assert.Equal(ViewStates.Visible, Convert(converter, TicketType.Ticket, true));
    }

    [Fact]
    public void Only_a_real_score_gets_padding()
    {
        var converter = new ScorePaddingValueConverter();
        // A digit gives 4. The dash, the empty string and null give 0.
        Assert.Equal(4, Convert(converter, "2"));
        Assert.Equal(0, Convert(converter, "–"));
        Assert.Equal(0, Convert(converter, ""));
        Assert.Equal(0, Convert(converter, null));
    }

    [Fact]
    public void Greater_or_equal_combiner_counts_the_true_values_against_the_first()
    {
        var combiner = new GreaterOrEqualValueCombiner();
        // The first value is the threshold and the rest are counted. Two trues against "2" give
        // true, against "3" give false, and "0" with nothing to count gives true.
        Assert.Equal(true, Combine(combiner, "2", true, false, true));
        Assert.Equal(false, Combine(combiner, "3", true, false, true));
        Assert.Equal(true, Combine(combiner, "0"));
        // Values that are no bool are skipped; a threshold that is no number is never met.
        Assert.Equal(true, Combine(combiner, "1", "yes", null, true));
        Assert.Equal(false, Combine(combiner, "many", true, true));
    }

    [Fact]
    public void Spannable_string_combiner_styles_the_text_each_value_follows()
    {
        var red = new Color(255, 0, 0);
        // The values in order: red before any text, "Ember", size 14, red, bold, " - ", "Harbour",
        // blue.
        var text = (SpannableStringBuilder)Combine(new SpannableStringValueCombiner(),
            red, "Ember", 14, red, FontStyle.Bold, " - ", "Harbour", new Color(0, 0, 255));

        // The spans come in the order they were added. "Ember" at 0–5 gets size, red and bold. " -
        // " is followed directly by text, so it gets no style. "Harbour" at 8–15 gets blue.
        Assert.Equal("Ember - Harbour", text.ToString());
        // The colour before any text styles nothing; each style covers the text just before it.
        Assert.Collection(text.Spans,
            span => Assert.Equal((14, 0, 5), (((AbsoluteSizeSpan)span.What).Size, span.Start, span.End)),
            span => Assert.Equal((red.ToArgb(), 0, 5), (((ForegroundColorSpan)span.What).ForegroundColor, span.Start, span.End)),
            span => Assert.Equal((TypefaceStyle.Bold, 0, 5), (((StyleSpan)span.What).Style, span.Start, span.End)),
            span => Assert.Equal((new Color(0, 0, 255).ToArgb(), 8, 15), (((ForegroundColorSpan)span.What).ForegroundColor, span.Start, span.End)));
    }
}
