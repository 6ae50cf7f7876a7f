// Stand-in for the FM.LiveSwitch SDK's layout manager (no registry here serves the SDK). It keeps the local and
// remote views it is given, hands them to the subclass to show, and works out the frames: with no remote view the
// local view fills the area; with remote views it floats in the corner the alignment names, a quarter of the area's
// width and height, inset by the float margins.
using System;
using System.Collections.Generic;

namespace FM.LiveSwitch
{
    public enum LayoutAlignment
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public class LayoutPreset
    {
    }

    public class LayoutFrame
    {
        public LayoutFrame(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public int X { get; }
        public int Y { get; }
        public int Width { get; }
        public int Height { get; }
    }

    /// <summary>
    /// This stub's Layout holds only the local frame, while the SDK's Layout also carries a frame
    /// for each remote view.
    /// </summary>
    public class Layout
    {
        public Layout(LayoutFrame localFrame) { LocalFrame = localFrame; }

        public LayoutFrame LocalFrame { get; }
    }

    public abstract class LayoutManager<T>
    {
        const double FloatShare = 0.25;

        readonly Dictionary<string, T> remoteViews = new Dictionary<string, T>();

        protected LayoutManager(LayoutPreset preset) { Preset = preset; }

        public LayoutPreset Preset { get; }
        public LayoutAlignment Alignment { get; set; } = LayoutAlignment.BottomRight;
        public int FloatMarginX { get; set; }
        public int FloatMarginY { get; set; }
        public T LocalView { get; private set; }
        public bool HasLocalView { get; private set; }

        public void SetLocalView(T view)
        {
            if (HasLocalView)
                UnsetLocalView();
            LocalView = view;
            HasLocalView = true;
            AddView(view);
        }

        public void UnsetLocalView()
        {
            if (!HasLocalView)
                return;
            var view = LocalView;
            LocalView = default;
            HasLocalView = false;
            RemoveView(view);
        }

        public void AddRemoteView(string id, T view)
        {
            if (id == null) throw new ArgumentNullException(nameof(id));
            lock (remoteViews) remoteViews[id] = view;
            AddView(view);
        }

        public void RemoveRemoteView(string id)
        {
            T view;
            lock (remoteViews)
            {
                if (id == null || !remoteViews.TryGetValue(id, out view))
                    return;
                remoteViews.Remove(id);
            }
            RemoveView(view);
        }

        /// <summary>
        /// Preset is not read here, so the frames come only from the fixed quarter share and the
        /// alignment. In the SDK, the preset shapes the layout.
        /// </summary>
        public Layout GetLayout(int layoutWidth, int layoutHeight, int remoteViewsCount)
        {
            if (remoteViewsCount <= 0)
                return new Layout(new LayoutFrame(0, 0, layoutWidth, layoutHeight));
            int width = (int)(layoutWidth * FloatShare);
            int height = (int)(layoutHeight * FloatShare);
            int left = FloatMarginX, centerX = (layoutWidth - width) / 2, right = layoutWidth - width - FloatMarginX;
            int top = FloatMarginY, centerY = (layoutHeight - height) / 2, bottom = layoutHeight - height - FloatMarginY;
            var (x, y) = Alignment switch
            {
                LayoutAlignment.TopLeft => (left, top),
                LayoutAlignment.Top => (centerX, top),
                LayoutAlignment.TopRight => (right, top),
                LayoutAlignment.Left => (left, centerY),
                LayoutAlignment.Center => (centerX, centerY),
                LayoutAlignment.Right => (right, centerY),
                LayoutAlignment.BottomLeft => (left, bottom),
                LayoutAlignment.Bottom => (centerX, bottom),
                _ => (right, bottom),
            };
            return new Layout(new LayoutFrame(x, y, width, height));
        }

        protected abstract void AddView(T view);

        protected abstract void RemoveView(T view);

        public abstract void Layout();

        protected abstract void DispatchToMainThread(Action2<object, object> action, object arg1, object arg2);
    }
}
