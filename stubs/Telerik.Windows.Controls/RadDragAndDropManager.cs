// Stand-in for Telerik's RadDragAndDropManager (Telerik UI for Silverlight, assembly Telerik.Windows.Controls),
// which is commercial and served by no registry. It is written from its callers in RadDragDropTest, with only
// the members they use, and does the drag and drop for real with the Silverlight 5 API.
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
namespace Telerik.Windows.Controls.DragDrop
{
    /// <summary>
    /// Runs a mouse-driven drag and drop over the visual tree, keeping the drag's state in static
    /// fields that every element shares. Setting AllowDrag on an element hooks its left-button
    /// press, including presses already handled; a press that captures the mouse records the source
    /// and start point, and hooks move, release and lost capture. Once the pointer has moved at
    /// least 4 pixels along either axis, the drag query handlers on the source and its ancestors
    /// decide whether the drag starts: false ends it, and true shows the options' arrow and drag
    /// cues in a popup that follows the pointer. On each move, the innermost element under the
    /// pointer that allows a drop becomes the destination, and the drop query is raised only when
    /// that destination changes. On release, EndDrag first clears the state, closes the cues and
    /// releases the capture; then, if the drop was allowed, drop info is raised on the destination
    /// chain and drag info on the source chain.
    /// </summary>
    public enum DragStatus
    {
        DragQuery,
        DropQuery,
        DropComplete,
        DragComplete
    }
    public class DragDropOptions
    {
        public UIElement Source { get; set; }
        public UIElement Destination { get; set; }
        public object Payload { get; set; }
        public UIElement DragCue { get; set; }
        public Line ArrowCue { get; set; }
        public DragStatus Status { get; set; }
    }
    public class DragDropEventArgs : EventArgs
    {
        public DragDropEventArgs(DragDropOptions options)
        {
            Options = options;
        }
        public DragDropOptions Options { get; private set; }
    }
    public class DragDropQueryEventArgs : DragDropEventArgs
    {
        public DragDropQueryEventArgs(DragDropOptions options)
            : base(options)
        {
        }
        public bool QueryResult { get; set; }
    }
    public static class RadDragAndDropManager
    {
        // How far, in pixels, the pointer moves with the button down before a drag starts.
        private const double MinimumDragDistance = 4;
        public static readonly DependencyProperty AllowDragProperty = DependencyProperty.RegisterAttached("AllowDrag", typeof(bool), typeof(RadDragAndDropManager), new PropertyMetadata(false, OnAllowDragChanged));
        public static readonly DependencyProperty AllowDropProperty = DependencyProperty.RegisterAttached("AllowDrop", typeof(bool), typeof(RadDragAndDropManager), new PropertyMetadata(false));
        // The handlers registered on an element, one combined delegate for each kind.
        private static readonly DependencyProperty DragQueryHandlerProperty = DependencyProperty.RegisterAttached("DragQueryHandler", typeof(Delegate), typeof(RadDragAndDropManager), new PropertyMetadata(null, null));
        private static readonly DependencyProperty DragInfoHandlerProperty = DependencyProperty.RegisterAttached("DragInfoHandler", typeof(Delegate), typeof(RadDragAndDropManager), new PropertyMetadata(null, null));
        private static readonly DependencyProperty DropQueryHandlerProperty = DependencyProperty.RegisterAttached("DropQueryHandler", typeof(Delegate), typeof(RadDragAndDropManager), new PropertyMetadata(null, null));
        private static readonly DependencyProperty DropInfoHandlerProperty = DependencyProperty.RegisterAttached("DropInfoHandler", typeof(Delegate), typeof(RadDragAndDropManager), new PropertyMetadata(null, null));
        private static readonly MouseButtonEventHandler MouseLeftButtonDownHandler = new MouseButtonEventHandler(OnMouseLeftButtonDown);
        private static readonly MouseButtonEventHandler MouseLeftButtonUpHandler = new MouseButtonEventHandler(OnMouseLeftButtonUp);
        // The element pressed on, holding the mouse capture; the options once its drag query answered true.
        private static UIElement _source;
        private static Point _startPoint;
        private static DragDropOptions _options;
        private static bool _dropAllowed;
        private static Popup _cues;

        public static bool GetAllowDrag(DependencyObject element)
        {
            return (bool)element.GetValue(AllowDragProperty);
        }
        public static void SetAllowDrag(DependencyObject element, bool value)
        {
            element.SetValue(AllowDragProperty, value);
        }
        public static bool GetAllowDrop(DependencyObject element)
        {
            return (bool)element.GetValue(AllowDropProperty);
        }
        public static void SetAllowDrop(DependencyObject element, bool value)
        {
            element.SetValue(AllowDropProperty, value);
        }
        public static void AddDragQueryHandler(DependencyObject element, EventHandler<DragDropQueryEventArgs> handler)
        {
            AddHandler(element, DragQueryHandlerProperty, handler);
        }
        public static void AddDragInfoHandler(DependencyObject element, EventHandler<DragDropEventArgs> handler)
        {
            AddHandler(element, DragInfoHandlerProperty, handler);
        }
        public static void AddDropQueryHandler(DependencyObject element, EventHandler<DragDropQueryEventArgs> handler)
        {
            AddHandler(element, DropQueryHandlerProperty, handler);
        }
        public static void AddDropInfoHandler(DependencyObject element, EventHandler<DragDropEventArgs> handler)
        {
            AddHandler(element, DropInfoHandlerProperty, handler);
        }
        public static Line GenerateArrowCue()
        {
            return new Line { Stroke = new SolidColorBrush(Colors.Gray), StrokeThickness = 2 };
        }

        private static void AddHandler(DependencyObject element, DependencyProperty property, Delegate handler)
        {
            element.SetValue(property, Delegate.Combine((Delegate)element.GetValue(property), handler));
        }
        // Calls the handlers registered on the element and on each of its visual ancestors, each with the element it was registered on as sender.
        private static void Raise<T>(DependencyProperty property, DependencyObject element, T args) where T : EventArgs
        {
            while (element != null)
            {
                EventHandler<T> handler = element.GetValue(property) as EventHandler<T>;
                if (handler != null)
                {
                    handler(element, args);
                }
                element = VisualTreeHelper.GetParent(element);
            }
        }
        private static void OnAllowDragChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            UIElement element = (UIElement)d;
            // ListBoxItem handles the press itself, so handled presses are listened to as well.
            if ((bool)e.NewValue)
            {
                element.AddHandler(UIElement.MouseLeftButtonDownEvent, MouseLeftButtonDownHandler, true);
            }
            else
            {
                element.RemoveHandler(UIElement.MouseLeftButtonDownEvent, MouseLeftButtonDownHandler);
            }
        }
        private static void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            UIElement element = (UIElement)sender;
            if (element.CaptureMouse())
            {
                _source = element;
                _startPoint = e.GetPosition(null);
                element.MouseMove += OnMouseMove;
                element.AddHandler(UIElement.MouseLeftButtonUpEvent, MouseLeftButtonUpHandler, true);
                element.LostMouseCapture += OnLostMouseCapture;
            }
        }
        private static void OnMouseMove(object sender, MouseEventArgs e)
        {
            Point point = e.GetPosition(null);
            if (_options == null)
            {
                if (Math.Abs(point.X - _startPoint.X) < MinimumDragDistance && Math.Abs(point.Y - _startPoint.Y) < MinimumDragDistance)
                {
                    return;
                }
                DragDropQueryEventArgs drag_query = new DragDropQueryEventArgs(new DragDropOptions { Source = _source, Status = DragStatus.DragQuery });
                Raise(DragQueryHandlerProperty, _source, drag_query);
                if (!drag_query.QueryResult)
                {
                    EndDrag();
                    return;
                }
                _options = drag_query.Options;
                // The cues are shown over the page, in plug-in coordinates, and let the pointer through.
                Canvas cues = new Canvas { IsHitTestVisible = false };
                if (_options.ArrowCue != null)
                {
                    _options.ArrowCue.X1 = _startPoint.X;
                    _options.ArrowCue.Y1 = _startPoint.Y;
                    cues.Children.Add(_options.ArrowCue);
                }
                if (_options.DragCue != null)
                {
                    cues.Children.Add(_options.DragCue);
                }
                _cues = new Popup { Child = cues, IsOpen = true };
            }
            if (_options.ArrowCue != null)
            {
                _options.ArrowCue.X2 = point.X;
                _options.ArrowCue.Y2 = point.Y;
            }
            if (_options.DragCue != null)
            {
                Canvas.SetLeft(_options.DragCue, point.X);
                Canvas.SetTop(_options.DragCue, point.Y);
            }
            // The innermost element under the pointer that allows a drop is the destination.
            UIElement destination = null;
            foreach (UIElement element in VisualTreeHelper.FindElementsInHostCoordinates(point, Application.Current.RootVisual))
            {
                if (GetAllowDrop(element))
                {
                    destination = element;
                    break;
                }
            }
            if (destination != _options.Destination)
            {
                _options.Destination = destination;
                _dropAllowed = false;
                if (destination != null)
                {
                    _options.Status = DragStatus.DropQuery;
                    DragDropQueryEventArgs drop_query = new DragDropQueryEventArgs(_options);
                    Raise(DropQueryHandlerProperty, destination, drop_query);
                    _dropAllowed = drop_query.QueryResult;
                }
            }
        }
        private static void OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            DragDropOptions dropped = _dropAllowed ? _options : null;
            EndDrag();
            if (dropped != null)
            {
                dropped.Status = DragStatus.DropComplete;
                Raise(DropInfoHandlerProperty, dropped.Destination, new DragDropEventArgs(dropped));
                dropped.Status = DragStatus.DragComplete;
                Raise(DragInfoHandlerProperty, dropped.Source, new DragDropEventArgs(dropped));
            }
        }
        private static void OnLostMouseCapture(object sender, MouseEventArgs e)
        {
            EndDrag();
        }
        private static void EndDrag()
        {
            UIElement element = _source;
            _source = null;
            _options = null;
            _dropAllowed = false;
            if (_cues != null)
            {
                _cues.IsOpen = false;
                _cues = null;
            }
            element.MouseMove -= OnMouseMove;
            element.RemoveHandler(UIElement.MouseLeftButtonUpEvent, MouseLeftButtonUpHandler);
            element.LostMouseCapture -= OnLostMouseCapture;
            element.ReleaseMouseCapture();
        }
    }
}
