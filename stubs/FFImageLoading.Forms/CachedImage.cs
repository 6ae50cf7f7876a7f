// Stands in for Xamarin.FFImageLoading.Forms, which no registry here serves.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using FFImageLoading.Cache;
using FFImageLoading.Work;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    /// <summary>
    /// A Xamarin.Forms Image that loads its Source itself as soon as it is set: a web address is downloaded
    /// (DownloadProgress as bytes come in, RetryCount more tries RetryDelay ms apart) and kept per CacheType, a
    /// data: address is decoded, a file or stream is read. Error tells of a failed load, Finish ends every load
    /// that was not cancelled. The events come from a background thread.
    /// </summary>
    public class CachedImage : Image
    {
        /// <summary>
        /// This class never reads either placeholder, and the load is given neither of them,
        /// whereas FFImageLoading shows them during loading and after a failed load.
        /// </summary>
        public static readonly BindableProperty LoadingPlaceholderProperty =
            BindableProperty.Create(nameof(LoadingPlaceholder), typeof(ImageSource), typeof(CachedImage));

        public static readonly BindableProperty ErrorPlaceholderProperty =
            BindableProperty.Create(nameof(ErrorPlaceholder), typeof(ImageSource), typeof(CachedImage));

        public static readonly BindableProperty CacheTypeProperty =
            BindableProperty.Create(nameof(CacheType), typeof(CacheType?), typeof(CachedImage));

        public static readonly BindableProperty RetryCountProperty =
            BindableProperty.Create(nameof(RetryCount), typeof(int), typeof(CachedImage), 3);

        public static readonly BindableProperty RetryDelayProperty =
            BindableProperty.Create(nameof(RetryDelay), typeof(int), typeof(CachedImage), 250);

        public static readonly BindableProperty LoadingDelayProperty =
            BindableProperty.Create(nameof(LoadingDelay), typeof(int?), typeof(CachedImage));

        /// <summary>
        /// The priority is never passed to the load, whereas FFImageLoading uses it to order queued
        /// loads.
        /// </summary>
        public static readonly BindableProperty LoadingPriorityProperty =
            BindableProperty.Create(nameof(LoadingPriority), typeof(int), typeof(CachedImage), 0);

        /// <summary>
        /// The downsample settings here and below, along with FadeAnimationEnabled and
        /// BitmapOptimizations, are stored but never passed to the load, whereas FFImageLoading
        /// decodes to the requested size, fades the image in and applies its bitmap optimizations.
        /// </summary>
        public static readonly BindableProperty DownsampleWidthProperty =
            BindableProperty.Create(nameof(DownsampleWidth), typeof(double), typeof(CachedImage), 0d);

        public static readonly BindableProperty DownsampleHeightProperty =
            BindableProperty.Create(nameof(DownsampleHeight), typeof(double), typeof(CachedImage), 0d);

        public static readonly BindableProperty DownsampleToViewSizeProperty =
            BindableProperty.Create(nameof(DownsampleToViewSize), typeof(bool), typeof(CachedImage), false);

        public static readonly BindableProperty DownsampleUseDipUnitsProperty =
            BindableProperty.Create(nameof(DownsampleUseDipUnits), typeof(bool), typeof(CachedImage), false);

        public static readonly BindableProperty FadeAnimationEnabledProperty =
            BindableProperty.Create(nameof(FadeAnimationEnabled), typeof(bool), typeof(CachedImage), true);

        public static readonly BindableProperty BitmapOptimizationsProperty =
            BindableProperty.Create(nameof(BitmapOptimizations), typeof(bool), typeof(CachedImage), true);

        /// <summary>
        /// The transformations are never applied, whereas FFImageLoading runs each of them on the
        /// loaded image before showing it.
        /// </summary>
        public static readonly BindableProperty TransformationsProperty =
            BindableProperty.Create(nameof(Transformations), typeof(List<ITransformation>), typeof(CachedImage),
                                    defaultValueCreator: _ => new List<ITransformation>());

        private CancellationTokenSource _loading;

        /// <summary>Shown while the Source loads.</summary>
        public ImageSource LoadingPlaceholder
        {
            get => (ImageSource)GetValue(LoadingPlaceholderProperty);
            set => SetValue(LoadingPlaceholderProperty, value);
        }

        /// <summary>Shown when the Source failed to load.</summary>
        public ImageSource ErrorPlaceholder
        {
            get => (ImageSource)GetValue(ErrorPlaceholderProperty);
            set => SetValue(ErrorPlaceholderProperty, value);
        }

        /// <summary>Where a downloaded image is kept (not set: memory and disk).</summary>
        public CacheType? CacheType
        {
            get => (CacheType?)GetValue(CacheTypeProperty);
            set => SetValue(CacheTypeProperty, value);
        }

        public int RetryCount
        {
            get => (int)GetValue(RetryCountProperty);
            set => SetValue(RetryCountProperty, value);
        }

        public int RetryDelay
        {
            get => (int)GetValue(RetryDelayProperty);
            set => SetValue(RetryDelayProperty, value);
        }

        /// <summary>Milliseconds to wait before a load starts.</summary>
        public int? LoadingDelay
        {
            get => (int?)GetValue(LoadingDelayProperty);
            set => SetValue(LoadingDelayProperty, value);
        }

        public int LoadingPriority
        {
            get => (int)GetValue(LoadingPriorityProperty);
            set => SetValue(LoadingPriorityProperty, value);
        }

        public double DownsampleWidth
        {
            get => (double)GetValue(DownsampleWidthProperty);
            set => SetValue(DownsampleWidthProperty, value);
        }

        public double DownsampleHeight
        {
            get => (double)GetValue(DownsampleHeightProperty);
            set => SetValue(DownsampleHeightProperty, value);
        }

        public bool DownsampleToViewSize
        {
            get => (bool)GetValue(DownsampleToViewSizeProperty);
            set => SetValue(DownsampleToViewSizeProperty, value);
        }

        public bool DownsampleUseDipUnits
        {
            get => (bool)GetValue(DownsampleUseDipUnitsProperty);
            set => SetValue(DownsampleUseDipUnitsProperty, value);
        }

        public bool FadeAnimationEnabled
        {
            get => (bool)GetValue(FadeAnimationEnabledProperty);
            set => SetValue(FadeAnimationEnabledProperty, value);
        }

        public bool BitmapOptimizations
        {
            get => (bool)GetValue(BitmapOptimizationsProperty);
            set => SetValue(BitmapOptimizationsProperty, value);
        }

        public List<ITransformation> Transformations
        {
            get => (List<ITransformation>)GetValue(TransformationsProperty);
            set => SetValue(TransformationsProperty, value);
        }

        public event EventHandler<CachedImageEvents.ErrorEventArgs> Error;

        public event EventHandler<CachedImageEvents.FinishEventArgs> Finish;

        public event EventHandler<CachedImageEvents.DownloadProgressEventArgs> DownloadProgress;

        /// <summary>Stops the load under way; a cancelled load raises no events.</summary>
        public void Cancel()
        {
            Interlocked.Exchange(ref _loading, null)?.Cancel();
        }

        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == SourceProperty.PropertyName)
            {
                Cancel();
                if (Source != null)
                {
                    var loading = new CancellationTokenSource();
                    _loading = loading;
                    var work = new ImageLoad(Source, CacheType, RetryCount, RetryDelay, LoadingDelay ?? 0,
                                             p => DownloadProgress?.Invoke(this, new CachedImageEvents.DownloadProgressEventArgs(p)));
                    Task.Run(() => RunAsync(work, loading.Token));
                }
            }
        }

        private async Task RunAsync(ImageLoad work, CancellationToken token)
        {
            try
            {
                await work.RunAsync(token);
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested)
            {
                return;
            }
            catch (Exception ex)
            {
                Error?.Invoke(this, new CachedImageEvents.ErrorEventArgs(ex));
            }

            Finish?.Invoke(this, new CachedImageEvents.FinishEventArgs());
        }
    }
}
