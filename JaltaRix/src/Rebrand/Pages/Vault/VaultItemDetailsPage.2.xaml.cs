/*
 * Builds and runs a details screen for one vault item file: a preview of the local file, labels
 * for its metadata, and download and share actions. The constructor builds the whole view tree in
 * code, fills in sender and recipient names through the view models, then sets the header title.
 * Image files at itemFile.LocalPath are read, turned into a base64 data URI and handed to a
 * CachedImage, and a failed image load swaps in a placeholder. The loadType field is set to
 * Download by both download actions and decides what leaving the page cleans up. Sharing fills an
 * ExchangeStartPayload from the session and the exchange view model, serializes it and passes the
 * JSON on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;

using FFImageLoading;
using FFImageLoading.Forms;

using Acr.UserDialogs;

using Azure.Storage.Blobs.Models;

using NativeMedia;

using Plugin.Fingerprint;
using Plugin.Fingerprint.Abstractions;

using JaltaRix.Rebrand.Services;
using JaltaRix.Rebrand.Xaml;
using JaltaRix.Rebrand.Xaml.Components;
using JaltaRix.Rebrand.Xaml.Controls;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Images;
using JaltaRix.Rebrand.Xaml.Controls.Simples.Separators;
using JaltaRix.Resx;

using ALRITRA.Core.Intefaces;
using ALRITRA.Core.Models;

using TP.Domain.Interfaces;
using TP.Domain.Models.Vault;

using TP.Mobile.Core.Pages;
using TP.Mobile.Core.Services;

using TP.Mobile.Core.ViewModels;

namespace JaltaRix.Rebrand.Pages.Vault
{
    public partial class VaultItemDetailsPage : BaseSubPage
    {
        private VaultItemFile itemFile;
        private VaultItem vaultItem;

        private SessionViewModel sessionViewModel;
        private IExchangeViewModel exchangeViewModel;
        private ParticipantViewModel participantViewModel;
        private VaultItemViewModel vaultItemViewModel;

        private IVaultItemService vaultItemService;

        private DomainUserDetails userDetails;
        private DomainVaultItemUserDetails vaultItemUserDetails;

        private bool isLocal;
        private bool tapToLoad;
        private bool isShareEnabled;
        /// <summary>
        /// Set to Download by the tap-to-load and download handlers. CallOnDisappearing and the
        /// back handler compare it with Preview to choose between cancelling the transfer and
        /// clearing the cache, or hiding the loading dialog.
        /// </summary>
        private KnownLoadTypes loadType;
        /// <summary>
        /// When true, the back handler pops a popup before popping the page, and both download
        /// actions pass the flag on to DownloadFile.
        /// </summary>
        private bool fromAvContinuous;

        private NavigationHeader PageHeader;
        private BodyAbsoluteLayout PageBody;
        private BaseGrid PageBodyLayout;
        private AbsoluteLayout PreviewLayout;
        private CachedImage PreviewImage;
        private BaseStackLayout PreviewPlaceholderLayout;
        private BaseStackLayout NoPreviewLayout;
        private BaseStackLayout TapToLoadLayout;
        private BCLabel TapToLoadLabel;
        private BaseGrid VaultItemActions;
        private Xamarin.Forms.Shapes.Ellipse DownloadPill;
        private SVGIcon DownloadPillIcon;
        private Xamarin.Forms.Shapes.Ellipse SharePill;
        private SVGIcon SharePillIcon;
        private BCLabel labelFileTitle;
        private BCLabel labelFileDetails;
        private StackLayout DescriptionLayout;
        private BCLabel labelFileDescription;
        private BCLabel labelFileDate;
        private StackLayout DateRemovedLayout;
        private BCLabel labelFileDateRemoved;
        private StackLayout LocationLayout;
        private BCLabel labelFileLocation;
        private BCLabel labelFileType;
        private LoadingView LoadingView;

        public VaultItemDetailsPage(SessionViewModel sessionViewModel, VaultItem vaultItem, VaultItemFile itemFile, IVaultItemService vaultItemService, IExchangeViewModel exchangeViewModel, ParticipantViewModel participantViewModel = null, bool fromAvContinuous = false)
        {
            // Must run first: PageHeader and LoadingView stay null until it builds them, and the
            // title and Init calls below depend on them.
            InitializeComponent();

            this.itemFile = itemFile;
            this.vaultItem = vaultItem;
            this.sessionViewModel = sessionViewModel;
            this.vaultItemService = vaultItemService;
            this.exchangeViewModel = exchangeViewModel;
            this.participantViewModel = participantViewModel;
            // Each page gets its own VaultItemViewModel, built from the shared session view model.
            this.vaultItemViewModel = new VaultItemViewModel(sessionViewModel);
            this.fromAvContinuous = fromAvContinuous;

            // Comes after the field assignments because it reads vaultItem, sessionViewModel,
            // participantViewModel and exchangeViewModel.
            UpdateViewModels();
            // A null or empty DisplayName falls back to ItemName. For example, DisplayName "" and
            // ItemName "scan.pdf" give the title "scan.pdf".
            PageHeader.Title = (string.IsNullOrEmpty(vaultItem.DisplayName)) ? vaultItem.ItemName : vaultItem.DisplayName;

            LoadingView.Init();
        }

        #region Layout

        /// <summary>
        /// PageBody is an absolute layout that holds two full-size children. PageBodyLayout starts
        /// hidden, while LoadingView starts visible on top of it. PageBodyLayout has two equal star
        /// rows: the preview on top and the scrolling details below. Inside the preview, the image,
        /// the placeholder and the action pills are stacked. The pills are pinned to the top right
        /// by the proportional position (1,0) and sized automatically.
        /// </summary>
        private void InitializeComponent()
        {
            var pageLayout = new PageStackLayout
            {
                BackgroundColor = GetResource<Color>("DefaultPageBackgroundColor")
            };

            PageHeader = new NavigationHeader();
            PageHeader.SetValue(NavigationHeader.BackButtonIsVisibleProperty, true);
            PageHeader.SetValue(NavigationHeader.ActionIconsVisibleProperty, true);
            PageHeader.BackButtonEvent += PageHeader_BackButtonEvent;
            PageHeader.SetValue(NavigationHeader.ActionItem1HeightProperty, 21);
            PageHeader.SetValue(NavigationHeader.ActionItem1WidthProperty, 22);
            PageHeader.ActionIcon1Event += PageHeader_FavoriteIconTapped;
            PageHeader.SetValue(NavigationHeader.ActionItem2ResourceIdProperty, "ellipsis-purple.svg");
            PageHeader.SetValue(NavigationHeader.ActionItem2HeightProperty, 20);
            PageHeader.SetValue(NavigationHeader.ActionItem2WidthProperty, 20);
            PageHeader.ActionIcon2Event += PageHeader_OptionsIconTapped;
            PageHeader.SetValue(NavigationHeader.TitleProperty, "");
            pageLayout.Children.Add(PageHeader);

            PageBody = new BodyAbsoluteLayout();

            PageBodyLayout = new BaseGrid
            {
                IsVisible = false
            };
            AbsoluteLayout.SetLayoutBounds(PageBodyLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(PageBodyLayout, AbsoluteLayoutFlags.All);
            PageBodyLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            PageBodyLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Preview area
            PreviewLayout = new AbsoluteLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = Color.Black,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(PreviewLayout, 0);

            PreviewImage = new CachedImage
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RetryCount = 3,
                RetryDelay = 250,
                LoadingPlaceholder = "v_bigspinner.gif",
                CacheType = FFImageLoading.Cache.CacheType.None,
                IsVisible = false
            };
            PreviewImage.Error += PreviewImage_Error;
            AbsoluteLayout.SetLayoutBounds(PreviewImage, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(PreviewImage, AbsoluteLayoutFlags.All);
            PreviewLayout.Children.Add(PreviewImage);

            PreviewPlaceholderLayout = new BaseStackLayout
            {
                HeightRequest = 400,
                BackgroundColor = Color.Purple,
                IsVisible = false
            };
            AbsoluteLayout.SetLayoutBounds(PreviewPlaceholderLayout, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(PreviewPlaceholderLayout, AbsoluteLayoutFlags.All);

            var placeholderBackground = new LinearGradientBrush
            {
                EndPoint = new Point(0, 1)
            };
            placeholderBackground.GradientStops.Add(new GradientStop { Color = Color.FromHex("#057D7C"), Offset = 0.8f });
            placeholderBackground.GradientStops.Add(new GradientStop { Color = Color.FromHex("#046765"), Offset = 1f });
            PreviewPlaceholderLayout.Background = placeholderBackground;

            NoPreviewLayout = new BaseStackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                IsVisible = false,
                Spacing = 16
            };

            var noPreviewIcon = new SVGIcon
            {
                HorizontalOptions = LayoutOptions.Center,
                WidthRequest = 64,
                HeightRequest = 51
            };
            noPreviewIcon.SetValue(SVGIcon.ResourceIdProperty, "icons-fa-watermark-no-preview.svg");
            NoPreviewLayout.Children.Add(noPreviewIcon);

            var noPreviewLabel = new BCLabel
            {
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 12,
                Text = AppResources.VaultItemDetailsNoPreviewText,
                TextColor = GetResource<Color>("NeutralsWhite")
            };
            NoPreviewLayout.Children.Add(noPreviewLabel);
            PreviewPlaceholderLayout.Children.Add(NoPreviewLayout);

            TapToLoadLayout = new BaseStackLayout
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsVisible = false
            };
            var layoutTapGestureRecognizer = new TapGestureRecognizer();
            layoutTapGestureRecognizer.Tapped += LoadTapGestureRecognizer_Tapped;
            TapToLoadLayout.GestureRecognizers.Add(layoutTapGestureRecognizer);

            TapToLoadLabel = new BCLabel
            {
                Padding = new Thickness(32),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 12,
                Text = AppResources.VaultItemDetailsTapToLoadText,
                TextColor = GetResource<Color>("NeutralsWhite")
            };
            var labelTapGestureRecognizer = new TapGestureRecognizer();
            labelTapGestureRecognizer.Tapped += LoadTapGestureRecognizer_Tapped;
            TapToLoadLabel.GestureRecognizers.Add(labelTapGestureRecognizer);
            TapToLoadLayout.Children.Add(TapToLoadLabel);
            PreviewPlaceholderLayout.Children.Add(TapToLoadLayout);
            PreviewLayout.Children.Add(PreviewPlaceholderLayout);

            // Actions
            VaultItemActions = new BaseGrid
            {
                Margin = new Thickness(16),
                ColumnSpacing = 8,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.Fill,
                HorizontalOptions = LayoutOptions.End
            };
            VaultItemActions.ColumnDefinitions.Add(new ColumnDefinition { Width = 34 });
            VaultItemActions.ColumnDefinitions.Add(new ColumnDefinition { Width = 34 });
            VaultItemActions.ColumnDefinitions.Add(new ColumnDefinition { Width = 34 });
            AbsoluteLayout.SetLayoutFlags(VaultItemActions, AbsoluteLayoutFlags.PositionProportional);
            AbsoluteLayout.SetLayoutBounds(VaultItemActions, new Rectangle(1, 0, AbsoluteLayout.AutoSize, AbsoluteLayout.AutoSize));

            var downloadButtonLayout = new StackLayout
            {
                Padding = new Thickness(0)
            };
            Grid.SetColumn(downloadButtonLayout, 1);
            var downloadTapGestureRecognizer = new TapGestureRecognizer();
            downloadTapGestureRecognizer.Tapped += DownloadButtonTapped;
            downloadButtonLayout.GestureRecognizers.Add(downloadTapGestureRecognizer);

            var downloadPillGrid = new Grid();
            DownloadPill = CreatePill();
            downloadPillGrid.Children.Add(DownloadPill);

            DownloadPillIcon = new SVGIcon
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 18,
                WidthRequest = 18
            };
            DownloadPillIcon.SetValue(SVGIcon.ResourceIdProperty, "bc-icons-fa-download-purple.svg");
            DownloadPillIcon.BrushColor = GetResource<Color>("NeutralsDarkGray");
            downloadPillGrid.Children.Add(DownloadPillIcon);
            downloadButtonLayout.Children.Add(downloadPillGrid);
            VaultItemActions.Children.Add(downloadButtonLayout);

            var shareButtonLayout = new StackLayout
            {
                Padding = new Thickness(0)
            };
            Grid.SetColumn(shareButtonLayout, 2);
            var shareTapGestureRecognizer = new TapGestureRecognizer();
            shareTapGestureRecognizer.Tapped += ShareButtonTapped;
            shareButtonLayout.GestureRecognizers.Add(shareTapGestureRecognizer);

            var sharePillGrid = new Grid();
            SharePill = CreatePill();
            sharePillGrid.Children.Add(SharePill);

            SharePillIcon = new SVGIcon
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                HeightRequest = 18,
                WidthRequest = 20
            };
            SharePillIcon.SetValue(SVGIcon.ResourceIdProperty, "icons-fa-dark-gray-share.svg");
            SharePillIcon.BrushColor = GetResource<Color>("NeutralsDarkGray");
            sharePillGrid.Children.Add(SharePillIcon);
            shareButtonLayout.Children.Add(sharePillGrid);
            VaultItemActions.Children.Add(shareButtonLayout);

            PreviewLayout.Children.Add(VaultItemActions);
            PageBodyLayout.Children.Add(PreviewLayout);

            // Details
            var detailsLayout = new BaseStackLayout();
            Grid.SetRow(detailsLayout, 1);

            var titleLayout = new StackLayout
            {
                Padding = new Thickness(16),
                Spacing = 2
            };

            labelFileTitle = new BCLabel
            {
                FontSize = 18,
                TextColor = GetResource<Color>("NeutralsCharcoal"),
                LineBreakMode = LineBreakMode.TailTruncation,
                MaxLines = 1
            };
            titleLayout.Children.Add(labelFileTitle);

            labelFileDetails = new BCLabel
            {
                FontSize = 14,
                TextColor = GetResource<Color>("NeutralsGray")
            };
            titleLayout.Children.Add(labelFileDetails);

            detailsLayout.Children.Add(titleLayout);
            detailsLayout.Children.Add(new ListViewSeparator());

            var detailsScrollView = new BaseScrollView();
            var detailsStackLayout = new BaseStackLayout
            {
                Spacing = 16,
                Padding = new Thickness(16)
            };

            DescriptionLayout = CreateDetailsSection();
            DescriptionLayout.Children.Add(CreateDetailsHeader(AppResources.VaultItemDetailsDescriptionHeader));
            labelFileDescription = CreateDetailsValue();
            DescriptionLayout.Children.Add(labelFileDescription);
            detailsStackLayout.Children.Add(DescriptionLayout);

            var dateLayout = CreateDetailsSection();
            dateLayout.Children.Add(CreateDetailsHeader(AppResources.VaultItemDetailsDateHeader));
            labelFileDate = CreateDetailsValue();
            dateLayout.Children.Add(labelFileDate);
            detailsStackLayout.Children.Add(dateLayout);

            DateRemovedLayout = CreateDetailsSection();
            DateRemovedLayout.IsVisible = false;
            DateRemovedLayout.Children.Add(CreateDetailsHeader(AppResources.VaultItemDetailsDateRemovedHeader));
            labelFileDateRemoved = CreateDetailsValue();
            DateRemovedLayout.Children.Add(labelFileDateRemoved);
            detailsStackLayout.Children.Add(DateRemovedLayout);

            LocationLayout = CreateDetailsSection();
            var locationHeaderLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Spacing = 8,
                Orientation = StackOrientation.Horizontal
            };
            var folderIcon = new SVGIcon
            {
                HeightRequest = 16,
                WidthRequest = 18,
                VerticalOptions = LayoutOptions.Start
            };
            folderIcon.SetValue(SVGIcon.ResourceIdProperty, "icons-fa-dark-gradient-folder.svg");
            folderIcon.BrushColor = GetResource<Color>("NeutralsBlack");
            locationHeaderLayout.Children.Add(folderIcon);
            locationHeaderLayout.Children.Add(CreateDetailsHeader(AppResources.VaultItemDetailsLocationHeader));
            LocationLayout.Children.Add(locationHeaderLayout);
            labelFileLocation = CreateDetailsValue();
            LocationLayout.Children.Add(labelFileLocation);
            detailsStackLayout.Children.Add(LocationLayout);

            var fileTypeLayout = CreateDetailsSection();
            fileTypeLayout.Children.Add(CreateDetailsHeader(AppResources.VaultItemDetailsFileTypeHeader));
            labelFileType = CreateDetailsValue();
            fileTypeLayout.Children.Add(labelFileType);
            detailsStackLayout.Children.Add(fileTypeLayout);

            detailsScrollView.Content = detailsStackLayout;
            detailsLayout.Children.Add(detailsScrollView);
            PageBodyLayout.Children.Add(detailsLayout);

            PageBody.Children.Add(PageBodyLayout);

            LoadingView = new LoadingView
            {
                IsVisible = true
            };
            PageBody.Children.Add(LoadingView);

            pageLayout.Children.Add(PageBody);

            Content = pageLayout;
        }

        private static T GetResource<T>(string key)
        {
            // The direct cast means a missing key or a value of a different type throws instead of
            // giving a default.
            return (T)Application.Current.Resources[key];
        }

        private static Xamarin.Forms.Shapes.Ellipse CreatePill()
        {
            // A fixed 34×34 circle that fills one of the 34-wide action columns.
            return new Xamarin.Forms.Shapes.Ellipse
            {
                Fill = GetResource<Brush>("NeutralsPillGray"),
                WidthRequest = 34,
                HeightRequest = 34,
                MinimumHeightRequest = 34,
                MinimumWidthRequest = 34,
                StrokeThickness = 0,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            };
        }

        private static StackLayout CreateDetailsSection()
        {
            return new StackLayout
            {
                Margin = new Thickness(0),
                Spacing = 8
            };
        }

        private static BCLabelBold CreateDetailsHeader(string text)
        {
            return new BCLabelBold
            {
                FontSize = 16,
                TextColor = GetResource<Color>("NeutralsCharcoal"),
                Text = text
            };
        }

        private static BCLabel CreateDetailsValue()
        {
            return new BCLabel
            {
                FontSize = 16,
                TextColor = GetResource<Color>("NeutralsCharcoal")
            };
        }

        #endregion

        #region Overrides

        protected override void CallOnDisappearing()
        {
            base.CallOnDisappearing();

            // For any load type other than Preview, leaving the page stops the transfer. On
            // Android the file cache is also cleared.
            if (loadType != KnownLoadTypes.Preview)
            {
                FileService.Instance.CancelTransfer();
                if (Device.RuntimePlatform.Equals(Device.Android))
                    FileService.Instance.CleanCache();
            }

            if (isLocal)
            {
                FileService.Instance.CleanDownload();
            }

            // A Preview load only hides the loading dialog, so that it does not stay on screen
            // after the page is gone.
            if (loadType == KnownLoadTypes.Preview)
                UserDialogs.Instance.HideLoading();
        }

        #endregion

        #region Helpers

        private void HideShare()
        {
            // Clears the flag at once. The visibility change is queued on the main thread, so the
            // method can be called from any thread.
            isShareEnabled = false;

            Device.BeginInvokeOnMainThread(() =>
            {
                VaultItemActions.IsVisible = false;
            });
        }

        private void UpdateViewModels()
        {
            string participantIds;

            // participantViewModel is optional, since the constructor parameter defaults to null.
            if (participantViewModel != null)
            {
                participantViewModel.TrueName = sessionViewModel.ParticipantTrueName;
                participantViewModel.ParticipantId = sessionViewModel.ParticipantId;
            }

            (userDetails, vaultItemUserDetails) = vaultItemViewModel.DetailsUserDetails(vaultItem, vaultItem.ItemOwnerId.ToString());

            // True names are looked up only when the user details carry no limited name.
            if (string.IsNullOrEmpty(userDetails.ParticipantLimited))
            {
                GetParticipantNamesPayload payload = new GetParticipantNamesPayload
                {
                    CoparentId = sessionViewModel.CoParentId,
                    UserDetails = new List<DomainUserDetails>
                    {
                        userDetails
                    }
                };

                participantViewModel?.GetTrueNamesFromList(payload, sessionViewModel.SessionData, vaultItemService);
            }

            // The name used is the first looked-up TrueName if there is one. If not, it is
            // ParticipantLimited when non-empty, and otherwise the literal "Tester". For example,
            // with no true names and ParticipantLimited "J. D.", the name is "J. D.".
            participantIds = (participantViewModel?.ParticipantTrueNames != null && participantViewModel.ParticipantTrueNames.Count > 0)
               ? participantViewModel.ParticipantTrueNames[0].TrueName
               : (userDetails != null && !string.IsNullOrEmpty(userDetails.ParticipantLimited))
                   ? userDetails.ParticipantLimited
                   : "Tester";

            // The same name is given to both the sender and the sent-to fields.
            exchangeViewModel.SetSender(userDetails, participantIds);
            exchangeViewModel.SetItemSentTo(userDetails, participantIds);
        }

        private void PathToExt(out string ext)
        {
            try
            {
                // Opening the file works as an existence check. A missing or unreadable file
                // throws, and ext becomes "". The stream is disposed when the try block ends.
                using var file = File.OpenRead(itemFile.LocalPath);

                string pseudo = Path.GetFileNameWithoutExtension(itemFile.LocalPath);
                string[] parts = pseudo.Split('.');

                // Takes the second dot-separated part of the name without its last extension. For
                // example, "photo.jpg.tmp" becomes "photo.jpg" and gives "jpg", while "photo.jpg"
                // becomes "photo" and gives "".
                ext = parts.Length > 1 ? parts[1] : "";
            }
            catch
            {
                ext = "";
            }
        }

        private string EncodePathToDisplayAsBase64(string path)
        {
            // ext is always taken from itemFile.LocalPath, whatever path is passed in.
            PathToExt(out string ext);

            try
            {
                var imageBase64String = Convert.ToBase64String(File.ReadAllBytes(path));
                // For example, ext "png" gives "data:image/png;base64,…", and an empty ext gives
                // "data:image/;base64,…".
                string imageSrc = "data:image/" + ext + ";base64," + imageBase64String;

                return imageSrc;
            }
            catch (Exception)
            {
                // Any read or encoding failure returns null.
                return null;
            }
        }

        private void DisplayFile()
        {
            // Path.GetExtension keeps the leading dot, for example ".mp4", and that value is what
            // the FileHelper checks receive.
            string type = Path.GetExtension(itemFile.LocalPath);
            bool isVideo = FileHelper.Instance.IsVideo(type);
            bool isImage = FileHelper.Instance.IsImage(type);

            // Videos on every platform except macOS, and images everywhere, take the preview
            // area. Any other file type leaves the preview area untouched.
            if (((isVideo && !Device.RuntimePlatform.Equals(Device.macOS)) || isImage))
            {
                PreviewLayout.IsVisible = true;

                // A file that is missing locally hides the whole preview area.
                if (!FileHelper.Instance.ExistFile(itemFile.LocalPath))
                {
                    PreviewLayout.IsVisible = false;
                }
                else
                {
                    if (itemFile.LocalPath != null && !string.IsNullOrEmpty(itemFile.LocalPath))
                    {
                        // A video's bytes are no image, so a video shows the no-preview
                        // placeholder and only an image goes to the image control.
                        PreviewPlaceholderLayout.IsVisible = isVideo;
                        NoPreviewLayout.IsVisible = isVideo;
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            // The whole file is read and encoded on the main thread. If the
                            // encoding returns null or the image fails to load, PreviewImage_Error
                            // shows the placeholder instead. The image control starts hidden.
                            PreviewImage.IsVisible = isImage;
                            PreviewImage.Source = isImage ? EncodePathToDisplayAsBase64(itemFile.LocalPath) : null;
                        });
                    }
                }
            }
        }

        #endregion

        #region Handlers

        private async void PageHeader_BackButtonEvent(object sender, EventArgs e)
        {
            // Cancelling the transfer and cleaning up are queued on the main thread while
            // navigation goes ahead. Unlike CallOnDisappearing, this cancels the transfer whatever
            // the load type is.
            Device.BeginInvokeOnMainThread(() =>
            {
                FileService.Instance.CancelTransfer();
                if (Device.RuntimePlatform.Equals(Device.Android))
                    FileService.Instance.CleanCache();
                if (loadType == KnownLoadTypes.Preview)
                    UserDialogs.Instance.HideLoading();
            });

            // The popup is popped before the page, so that the page pop lands on the page
            // underneath.
            if (fromAvContinuous)
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();

            await App.Current.MainPage.Navigation.PopAsync();
        }

        private void PageHeader_OptionsIconTapped(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Each tap on the options icon toggles the action pills between shown and hidden.
                VaultItemActions.IsVisible = !VaultItemActions.IsVisible;
            });
        }

        private void PageHeader_FavoriteIconTapped(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// When the image fails, the body layout is shown, the placeholder is turned on, and both
        /// the action pills and the preview layout are hidden.
        /// </summary>
        private void PreviewImage_Error(object sender, CachedImageEvents.ErrorEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                PageBodyLayout.IsVisible = true;
                PreviewPlaceholderLayout.IsVisible = true;

                VaultItemActions.IsVisible = false;
                PreviewLayout.IsVisible = false;
            });
        }

        private void LoadTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Hides the placeholder and shows the loading overlay before the download request
            // starts.
            PreviewPlaceholderLayout.IsVisible = false;
            TapToLoadLayout.IsVisible = false;
            LoadingView.IsVisible = true;

            loadType = KnownLoadTypes.Download;
            // The download goes to whatever IVaultItemsPage the DependencyService resolves, keyed
            // by the file id.
            DependencyService.Resolve<IVaultItemsPage>().DownloadFile(itemFile.VaultItemFileId, fromAvContinuous);
        }

        private void DownloadButtonTapped(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                VaultItemActions.IsVisible = false;
            });

            loadType = KnownLoadTypes.Download;
            DependencyService.Resolve<IVaultItemsPage>().DownloadFile(itemFile.VaultItemFileId, fromAvContinuous);
        }

        /// <summary>
        /// Stops re-entry: a second share tap returns at once until the first one, including its
        /// awaited call, reaches the end. The flag is set before the first await.
        /// </summary>
        private bool lockAction;
        private async void ShareButtonTapped(object sender, EventArgs e)
        {
            if (lockAction)
                return;

            lockAction = true;

            HideShare();

            // Only these three file fields are set through the main-thread queue. The fields below
            // are set straight away on the calling thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                exchangeViewModel.CurrentFileName = vaultItem.ItemName;
                exchangeViewModel.CurrentFilePath = itemFile.LocalPath;
                exchangeViewModel.CurrentType = vaultItem.AttachmentType;
            });

            // The extension part that PathToExt finds goes into the payload as Steppers, and is ""
            // when the file cannot be opened.
            PathToExt(out string steppers);

            exchangeViewModel.HideAllElements();
            exchangeViewModel.VaultId = vaultItem.VaultId;
            exchangeViewModel.PreviewLoaded = true;
            exchangeViewModel.VaultItemFilePath = itemFile.VaultItemFileId;

            ExchangeStartPayload payloadC = new ExchangeStartPayload()
            {
                AttachmentType = vaultItem.AttachmentType,
                Preview = exchangeViewModel,
                CoParentId = sessionViewModel.CoParentId,
                ParticipantId = sessionViewModel.ParticipantId,
                CoparentToken = sessionViewModel.SessionData,
                Client = sessionViewModel.TPClient,
                Session = sessionViewModel.Session,
                Steppers = steppers
            };

            exchangeViewModel.CheckUserDetails(userDetails, vaultItemUserDetails);
            (string[] selectedCoParentIds, int shareType) = await exchangeViewModel.GetPayloadParams();

            payloadC.SelectedCoParentIds = selectedCoParentIds;
            payloadC.ShareType = (KnownExchangeShareType)shareType;

            // The payload serialized here includes Preview, which is exchangeViewModel itself.
            string json = JsonHelper.Serialize(payloadC);
            exchangeViewModel.ShareFileToCircle(json);

            // Reached only after the awaited call and the share call have returned, and it allows
            // the next tap.
            lockAction = false;
        }
        #endregion
    }
}
