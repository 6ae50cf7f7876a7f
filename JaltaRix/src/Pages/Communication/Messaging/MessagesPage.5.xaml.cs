/*
 * Shows the signed-in user's list of conversations and keeps it current while the page is visible.
 * Page bindings resolve against the page parameters, while the list's items come from the view
 * model, which is filled with `Conversations.GetAll` for the current `ForParent` value. On
 * appearing the page localizes its text, loads the list and subscribes to three `MessagingCenter`
 * messages from other pages that refresh it; on disappearing it drops those subscriptions and
 * clears the list. Each list row is built in code by a `DataTemplate` whose icon and subject style
 * switch on the item's `IsNew` flag. Failures in the property getter, the appearing logic and the
 * load are passed to `Rethrow` with their own conversation error codes.
 */
namespace JaltaRix.Pages.Communication.Messaging
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using Acr.UserDialogs;
    using Polly;
    using JaltaRix.Communication;
    using JaltaRix.Communication.Controls;
    using JaltaRix.Controls.Navigation.ViewModels;
    using JaltaRix.Pages.Communication.Interactions;
    using JaltaRix.TPControls;
    using JaltaRix.ViewModels.Communication.Messaging;
    using ALRITRA.Core.Exception;
    using ALRITRA.Core.Mobile.Exceptions;
    using Xamarin.Essentials;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    /// <summary>
    /// Represents the messages page.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MessagesPage : ViewModelContentPage<MessagesPageParams, MessagesPageViewModel>
    {
        /// <summary>
        /// Gets or sets the welcome text.
        /// </summary>
        public string Welcome { get => this.Param.FirstName; set => this.Param.FirstName = value; }

        /// <summary>
        /// Gets or sets the relationship.
        /// </summary>
        public string Relationship { get => this.Param.Relationship; set => this.Param.Relationship = value; }

        /// <summary>
        /// Gets or sets a value indicating whether is for parents.
        /// </summary>
        public bool IsForParents { get => this.Param.IsForParents; set => this.Param.IsForParents = value; }

        /// <summary>
        /// Gets the color of the icon.
        /// </summary>
        /// <value>The color of the icon.</value>
        public Color IconColor
        {
            // Reads the colour from the page's own resource dictionary, so the `GreyLight` key
            // must be defined for this page or an application dictionary it inherits.
            get
            {
                // A missing key or a value that is not a `Color` throws here and is reported with
                // `RT_MESSAGES_403` rather than as a raw lookup or cast error.
                try
                {
                    return (Color)this.Resources["GreyLight"];
                }
                catch (Exception exception)
                {
                    // The exception that reaches the caller is the one produced by `Rethrow`,
                    // tagged with the code for this getter.
                    throw exception.Rethrow(ConversationErrorCode.RT_MESSAGES_403, (ex) => { throw ex; });
                }
            }
        }

        /// <summary>
        /// Initialize UI components.
        /// </summary>
        protected override void InitializeComponents()
        {
            // The `finally` block is empty, so any exception from building the UI propagates
            // unchanged to the base page.
            try
            {
                // Must run first: it creates the XAML-named elements, including
                // `ConversationsList`, that the next lines use.
                this.InitializeComponent();
                // Header and label bindings read the page parameters, which is why `Welcome`,
                // `Relationship` and `IsForParents` simply forward to `Param`.
                this.BindingContext = this.Param;

                // Defines datatemplate for list of conversations by properly...
                this.ConversationsList.ItemTemplate = this.LoadDataTemplate();
            }
            finally
            {
            }
        }

        /// <summary>
        /// Initializes conversations list.
        /// </summary>
        protected override async Task InitializeAppearingAsync()
        {
            // Errors from localization, the first load or subscribing are all reported with
            // `RT_MESSAGES_400`.
            try
            {
                // Get Localized values.
                this.ViewModel.Localize(this, this.Param);

                // Open conversations.
                await this.LoadConversationsAsync();

                // Register to receive a notification that an inbox item was clicked:
                MessagingCenter.Subscribe<Interactions.ResultsPage>(this, "MessageItemOpen", (obj) =>
                {
                    // Replaces the list directly from `Conversations.GetAll` without going through
                    // `LoadAsync`, so only the items change and the view model's other loading
                    // steps are skipped.
                    this.ViewModel.Conversations = Conversations.GetAll(this.Param.ForParent);
                });

                // Register to receive a notification that an inbox request was successful:
                MessagingCenter.Subscribe<ConversationAddPage, SuccessModalPageParams>(this, "MessageItemNew", (obj, p) =>
                {
                    // Same refresh as the open message, triggered when `ConversationAddPage`
                    // reports a successful request; the `SuccessModalPageParams` argument is not
                    // used.
                    this.ViewModel.Conversations = Conversations.GetAll(this.Param.ForParent);
                });

                // Register to receive a notification that conversations have changed.
                MessagingCenter.Subscribe<ConversationAddPage>(this, "ReloadConversations", async (obj) =>
                {
                    // Runs the full load again. Because this is an async lambda passed as a
                    // callback, an exception from it is raised outside this method's try/catch.
                    await this.LoadConversationsAsync();
                });
            }
            catch (Exception exception)
            {
                // Reported with `RT_MESSAGES_400`, the same code used for the localization and
                // initial load steps in this method.
                throw exception.Rethrow(ConversationErrorCode.RT_MESSAGES_400, (ex) => { throw ex; });
            }
        }

        /// <summary>
        /// Unsubscribe to receive notifications in the page appearing method.
        /// </summary>
        /// <returns>Returns a task object.</returns>
        protected override async Task InitializeDisappearingAsync()
        {
            // Unsubscribe to receive notifications that an inbox item was clicked:
            MessagingCenter.Unsubscribe<Interactions.ResultsPage>(this, "MessageItemOpen");
            // Unsubscribe must use the same generic sender and argument types as the matching
            // `Subscribe`, or the handler stays registered.
            MessagingCenter.Unsubscribe<ConversationAddPage, SuccessModalPageParams>(this, "MessageItemNew");
            // Pairs the reload subscription made on appearing, so the page stops reloading while
            // it is not shown.
            MessagingCenter.Unsubscribe<ConversationAddPage>(this, "ReloadConversations");
            // Clears the list before the binding context, and both happen inside `HasChanged` like
            // the load does.
            await this.HasChanged(async () =>
            {
                // Dropping the collection releases the items bound to the list while the page is
                // hidden.
                this.ViewModel.Conversations = null;
                // The page's `BindingContext` is assigned only in `InitializeComponents` within
                // this class.
                this.BindingContext = null;
            });
        }

        /// <summary>
        /// Loads conversations.
        /// </summary>
        /// <returns>Awaitable task.</returns>
        private async Task LoadConversationsAsync()
        {
            // Used by both the first appearance and the `ReloadConversations` message, so both
            // paths see the same error code.
            try
            {
                // Fetching and view-model loading are wrapped together in `HasChanged` as one
                // unit.
                await this.HasChanged(async () =>
                {
                    // The `ForParent` parameter chooses which set of conversations is fetched; the
                    // message handlers use the same value.
                    var conversations = Conversations.GetAll(this.Param.ForParent);
                    // Passes the parameters along with the items so the view model has both when
                    // it fills the list.
                    await this.ViewModel.LoadAsync(conversations, this.Param);
                });
            }
            catch (Exception exception)
            {
                // Load failures are reported with `RT_MESSAGES_404`.
                throw exception.Rethrow(ConversationErrorCode.RT_MESSAGES_404, (ex) => { throw ex; });
            }
        }

        /// <summary>
        /// Loads data template.
        /// </summary>
        /// <returns>Return DataTemplate object.</returns>
        private DataTemplate LoadDataTemplate() =>
        new DataTemplate(() =>
        {
            // Root of each row: a horizontal stack holding a 55-unit-wide icon column, with the
            // text and separator block appended as its second child further down.
            StackLayout names = new StackLayout()
            {
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Fill,
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new StackLayout()
                    {
                        // The icon column is vertically fill-and-expand, so the centred icon stays
                        // in the middle of rows that grow when the subject wraps.
                        Padding = new Thickness(0, 0, 0, 0),
                        Spacing = 0,
                        HorizontalOptions = LayoutOptions.Start,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        WidthRequest = 55,
                        Children =
                        {
                            new FFImageLoading.Forms.CachedImage()
                            {
                                // Starts with the new-message image; the triggers below then set
                                // the source according to `IsNew` once the row is bound.
                                Source = new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("new_message.png") as ImageSource,
                                HeightRequest = 17,
                                WidthRequest = 17,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                                Triggers =
                                {
                                    new DataTrigger(typeof(FFImageLoading.Forms.CachedImage))
                                    {
                                        // `IsNew` true keeps the new-message image, matching the
                                        // initial source.
                                        Binding = new Binding("IsNew"), Value = true,
                                        Setters =
                                        {
                                            new Setter()
                                            {
                                                // Each trigger converts its image path through
                                                // FFImageLoading's converter, like the initial
                                                // `Source` does.
                                                Property = FFImageLoading.Forms.CachedImage.SourceProperty, Value = new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("new_message.png")
                                            }
                                        }
                                    },
                                    new DataTrigger(typeof(FFImageLoading.Forms.CachedImage))
                                    {
                                    Binding = new Binding("IsNew"), Value = false,
                                    Setters =
                                    {
                                        new Setter()
                                        {
                                            // Items already read show the comments icon instead.
                                            Property = FFImageLoading.Forms.CachedImage.SourceProperty, Value = new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("comments_icon.png")
                                        }
                                    }
                                    }
                                }
                            }
                        }
                    }
                }
            };

            // The group and state names follow Xamarin.Forms' `CommonStates`, `Selected` and
            // `Normal` convention, so a selected row turns AliceBlue and returns to transparent
            // when deselected.
            VisualStateManager.SetVisualStateGroups(names, new VisualStateGroupList
            {
                new VisualStateGroup()
                {
                    // Renaming this group or its states would stop the selection colour from
                    // applying.
                    Name = "CommonStates",
                    States =
                    {
                        new VisualState()
                        {
                            // Only the root row stack changes colour; child stacks keep their own
                            // transparent backgrounds.
                            Name = "Selected",
                            Setters = { new Setter() { Property = StackLayout.BackgroundColorProperty, Value = Color.AliceBlue } }
                        },
                        new VisualState()
                        {
                            Name = "Normal",
                            Setters = { new Setter() { Property = StackLayout.BackgroundColorProperty, Value = Color.Transparent } }
                        },
                    }
                }
            });

            // Defaults to bold orange, the same as the `IsNew` true trigger, so a row shows the
            // unread style until `IsNew` is known to be false.
            Label subject = new Label()
            {
                FontAttributes = FontAttributes.Bold,
                TextColor = (Color)new ColorTypeConverter().ConvertFromInvariantString("#d73506"),
                FontSize = 16,
                MaxLines = -1,
                LineBreakMode = LineBreakMode.WordWrap,
                Triggers =
                {
                    new DataTrigger(typeof(Label))
                    {
                        // Setting `IsNew` back to true restores both the colour and the bold
                        // weight.
                        Binding = new Binding("IsNew"), Value = true,
                        Setters =
                        {
                            new Setter()
                            {
                                // Same colour value as the default `TextColor` above.
                                Property = Label.TextColorProperty, Value = (Color)new ColorTypeConverter().ConvertFromInvariantString("#d73506")
                            },
                            new Setter()
                            {
                                Property = Label.FontAttributesProperty, Value = FontAttributes.Bold
                            }
                        }
                    },
                    new DataTrigger(typeof(Label))
                    {
                        Binding = new Binding("IsNew"), Value = false,
                        Setters =
                        {
                            new Setter()
                            {
                                // Read items use plain black, non-bold text.
                                Property = Label.TextColorProperty, Value = Color.Black
                            },
                            new Setter()
                            {
                                Property = Label.FontAttributesProperty, Value = FontAttributes.None
                            }
                        }
                    },
                }
            };
            // Subject text comes from each item's `Subject` property; wrapping is unlimited
            // because `MaxLines` is -1.
            subject.SetBinding(Label.TextProperty, new Binding("Subject"));

            Label lastReply = new Label
            {
                FontSize = 11,
                TextColor = Color.FromRgb(111, 111, 111)
            };
            // The date is formatted by the `LastReplyConverter` resource. The resource lookup runs
            // each time a row is created, so a missing key throws while the list is being
            // rendered.
            lastReply.SetBinding(
                Label.TextProperty,
                new Binding(
                    path: "LastReplyDate",
                    converter: (IValueConverter)this.Resources["LastReplyConverter"]));

            // Lays the text column, which expands, next to a right-aligned chevron column.
            StackLayout content = new StackLayout
            {
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    new StackLayout()
                    {
                        // Top padding of 14 on both columns keeps the chevron level with the
                        // subject's first line area.
                        Padding = new Thickness(0, 14, 14, 0),
                        Spacing = 2,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        Children =
                        {
                            subject,
                            lastReply
                        }
                    },
                    new StackLayout()
                    {
                        Padding = new Thickness(0, 14, 20, 0),
                        Spacing = 0,
                        HorizontalOptions = LayoutOptions.End,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Children =
                        {
                            new FFImageLoading.Forms.CachedImage()
                            {
                                // A small 6×10 chevron image shown at the end of every row
                                // regardless of item state.
                                Source = new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("v_right.png") as ImageSource,
                                HeightRequest = 10,
                                WidthRequest = 6,
                                VerticalOptions = LayoutOptions.CenterAndExpand
                            }
                        }
                    }
                }
            };

            // Stacks the row content above a 1-unit grey rectangle that acts as the separator,
            // with 14 units of spacing between them.
            StackLayout container = new StackLayout
            {
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 14,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    content,
                    new Xamarin.Forms.Shapes.Rectangle
                    {
                        Stroke = new BrushTypeConverter().ConvertFromInvariantString("#e2e2e2") as Brush,
                        Fill = new BrushTypeConverter().ConvertFromInvariantString("#e2e2e2") as Brush,
                        StrokeThickness = 0,
                        HeightRequest = 1,
                        HorizontalOptions = LayoutOptions.FillAndExpand
                    }
                }
            };
            // Appending after the icon column gives each row the order: icon, then text, chevron
            // and separator.
            names.Children.Add(container);
            // A new tree is built for each row the list creates, so no controls are shared between
            // items.
            return names;
        });
    }
}
