/*
 * Builds the quiz screen as a pager of question pages, each created by an MvxPagerAdapter from a
 * bound quiz page view model. For each page the adapter's TemplateSelector picks a layout from the
 * question's type. TuneFragment then runs on each created page fragment and adjusts only those
 * built from the image-list layout. All of this is wired in OnViewCreated, after the base call,
 * and only when the layout holds the pager.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using Meldabex.Core.ViewModels.Quiz;
using Meldabex.Droid.Phone.Controls;
using Meldabex.Droid.Phone.Base.Controls;
using Meldabex.Droid.Phone.Base.Controls.BindableViewPager;
using Meldabex.Droid.Phone.Views._base;
using MvxViewPagerFragment = Meldabex.Droid.Phone.Base.Controls.MvxViewPagerFragment;
using Meldabex.Droid.Phone.Enums;

namespace Meldabex.Droid.Phone.Views.Quiz
{
    /// <summary>
    /// Quiz screen fragment, bound to QuizViewModel through the common base fragment with the quiz
    /// layout.
    /// </summary>
    public class QuizFragment : MeldabexCommonFragment<QuizViewModel>
    {
        public QuizFragment() : base(Resource.Layout.quiz)
        {
            // The status bar is turned on and set to transparent, so the quiz layout can draw
            // beneath it.
            SetupStatusBar = true;
            StatusBarType = StatusBarType.Transparent; 
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
            // Quiz pages cannot be swiped, so page changes come from the view model.
            var mvxViewPager = view.FindViewById<NonSwipeableMvxViewPager>(Resource.Id.viewpager);
            // If the layout has no pager with this id, no adapter is set and the screen shows no
            // pages.
            if (mvxViewPager != null)
            {
                // The tablet flag is read from resources each time the view is created, so it
                // follows the current configuration.
                mvxViewPager.Adapter = new MvxPagerAdapter(
                    Context,
                    BindingContext,
                    ChildFragmentManager,
                    false,
                    Resources.GetBoolean(Resource.Boolean.isTablet))
                {
                    TemplateSelector = (position, vm) =>
                    {
                        // Text and Image questions, and the choice questions the view model
                        // builds pages for, share one layout. Any unknown type returns 0, which
                        // is not a valid layout id.
                        switch ((vm as IQuizPageViewModel).Model.Type)
                        {
                            case Meldabex.API.Models.QuizQuestionModel.QuizQuestionType.SelectSingle:
                            case Meldabex.API.Models.QuizQuestionModel.QuizQuestionType.SelectSingleCommented:
                            case Meldabex.API.Models.QuizQuestionModel.QuizQuestionType.SelectMultiple:
                            case Meldabex.API.Models.QuizQuestionModel.QuizQuestionType.Text:
                            case Meldabex.API.Models.QuizQuestionModel.QuizQuestionType.Image:
                                return Resource.Layout.quiz_page_viewmodel_text_image_page;
                            case Meldabex.API.Models.QuizQuestionModel.QuizQuestionType.Video:
                                return Resource.Layout.quiz_page_viewmodel_video_page;
                            case Meldabex.API.Models.QuizQuestionModel.QuizQuestionType.ImageList:
                                return Resource.Layout.quiz_page_viewmodel_images_page;
                            default:
                                return 0;
                        }
                    },
                    TuneFragment = createdFragment =>
                    {
                        // Only image-list pages get a two-column grid; other pages keep their
                        // layout's own manager.
                        if (createdFragment is MvxViewPagerFragment fragment && fragment.LayoutId == Resource.Layout.quiz_page_viewmodel_images_page)
                        {
                            // The check uses LayoutId rather than the question type, so it relies
                            // on TemplateSelector mapping ImageList to this layout; changing one
                            // without the other drops the two-column grid.
                            createdFragment.View.FindViewById<MvvmCross.DroidX.RecyclerView.MvxRecyclerView>(Resource.Id.recyclerView).SetLayoutManager(new AndroidX.RecyclerView.Widget.GridLayoutManager(createdFragment.Context, 2, (int) Orientation.Vertical, false));
                        }
                    }
                };
            }
        }
    }
}
