using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Collections.ObjectModel;
using Telerik.Windows.Controls.DragDrop;
namespace RadDragDropTest
{
    public partial class MainPage : UserControl
    {
        /// <summary>
        /// Each collection backs one list box. They stay null until the page has loaded, and the
        /// drag handlers expect every ItemsSource to be an IList of DragItemClass.
        /// </summary>
        public ObservableCollection<DragItemClass> dragItemsOne;
        public ObservableCollection<DragItemClass> dragItemsTwo;
        public ObservableCollection<DragItemClass> dragItemsThree;
        public ObservableCollection<DragItemClass> dragItemsFour;
        public ObservableCollection<DragItemClass> dragItemsFive;
        public ObservableCollection<DragItemClass> dragItemsSix;
        public MainPage()
        {
            InitializeComponent();
            // The four handlers are attached to the page once, not to each list box, and drag and
            // drop events raised inside any of the six lists are handled here.
            RadDragAndDropManager.AddDragQueryHandler(this, OnDragQuery);
            RadDragAndDropManager.AddDragInfoHandler(this, OnDragInfo);
            RadDragAndDropManager.AddDropQueryHandler(this, OnDropQuery);
            RadDragAndDropManager.AddDropInfoHandler(this, OnDropInfo);
            Loaded += MainPage_Loaded;
        }
        private void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            // InitializeLists must run first, because the collections are null until then and
            // MakeSomeItems adds to them directly.
            InitializeLists();
            MakeSomeItems();
            SetItemsSources();
        }
        private void InitializeLists()
        {
            dragItemsOne = new ObservableCollection<DragItemClass>();
            dragItemsTwo = new ObservableCollection<DragItemClass>();
            dragItemsThree = new ObservableCollection<DragItemClass>();
            dragItemsFour = new ObservableCollection<DragItemClass>();
            dragItemsFive = new ObservableCollection<DragItemClass>();
            dragItemsSix = new ObservableCollection<DragItemClass>();
        }
        private void MakeSomeItems()
        {
            // templatevalue must be the key of a DataTemplate in this page's Resources, because
            // OnDragQuery looks it up to draw the drag cue. Each list gets two items, both using
            // its own template key.
            dragItemsOne.Add(new DragItemClass { 
                id = 1, 
                stringvalue = "Star Trek", 
                datevalue = DateTime.Today,
                colorbrush = new SolidColorBrush( Colors.Blue ),
                templatevalue = "zStackPanelTemplate"
            });
            dragItemsTwo.Add(new DragItemClass
            {
                id = 2,
                stringvalue = "Ronin",
                datevalue = DateTime.Today.AddMonths( -1 ),
                colorbrush = new SolidColorBrush( Colors.Red ),
                templatevalue = "zCanvasTemplate"
            });
            dragItemsThree.Add(new DragItemClass
            {
                id = 3,
                stringvalue = "Strange Days",
                datevalue = DateTime.Today.AddYears( 12 ),
                colorbrush = new SolidColorBrush( Colors.Green ),
                templatevalue = "zGridTemplate"
            });
            dragItemsFour.Add(new DragItemClass
            {
                id = 4,
                stringvalue = "Rise Against",
                datevalue = DateTime.Today.AddDays( 24 ),
                colorbrush = new SolidColorBrush( Colors.Yellow ),
                templatevalue = "zRectangleTemplate"
            });
            dragItemsFive.Add(new DragItemClass
            {
                id = 5,
                stringvalue = "Superfly",
                datevalue = DateTime.Today.AddDays( -24 ),
                colorbrush = new SolidColorBrush( Colors.LightGray ),
                templatevalue = "zTextTemplate"
            });
            dragItemsSix.Add(new DragItemClass
            {
                id = 6,
                stringvalue = "Superbad",
                datevalue = DateTime.Today.AddYears( -14 ),
                colorbrush = new SolidColorBrush( Colors.Brown ),
                templatevalue = "zCalendarTemplate"
            });
            dragItemsOne.Add(new DragItemClass
            {
                id = 7,
                stringvalue = "Little Clouds",
                datevalue = DateTime.Today.AddDays( 99 ),
                colorbrush = new SolidColorBrush( Colors.Purple ),
                templatevalue = "zStackPanelTemplate"
            });
            dragItemsTwo.Add(new DragItemClass
            {
                id = 8,
                stringvalue = "Teenage Turtles",
                datevalue = DateTime.Today.AddDays( 444 ),
                colorbrush = new SolidColorBrush( Colors.Orange ),
                templatevalue = "zCanvasTemplate"
            });
            dragItemsThree.Add(new DragItemClass
            {
                id = 9,
                stringvalue = "Absolut",
                datevalue = DateTime.Today.AddDays( -2 ),
                colorbrush = new SolidColorBrush( Colors.Magenta ),
                templatevalue = "zGridTemplate"
            });
            dragItemsFour.Add(new DragItemClass
            {
                id = 10,
                stringvalue = "Telerik",
                datevalue = DateTime.Today.AddMonths( -12 ),
                colorbrush = new SolidColorBrush( Colors.Gray ),
                templatevalue = "zRectangleTemplate"
            });
            dragItemsFive.Add(new DragItemClass
            {
                id = 11,
                stringvalue = "Drag And Drop Me",
                datevalue = DateTime.Today.AddYears( -5 ),
                colorbrush = new SolidColorBrush( Colors.Brown ),
                templatevalue = "zTextTemplate"
            });
            dragItemsSix.Add(new DragItemClass
            {
                id = 12,
                stringvalue = "I'm a Calendar",
                datevalue = DateTime.Today.AddMonths( 13 ),
                colorbrush = new SolidColorBrush( Colors.Black ),
                templatevalue = "zCalendarTemplate"
            });

        }
        private void SetItemsSources()
        {
            // ObservableCollection lets the list boxes update when the drag handlers add or remove
            // items.
            xListBoxOne.ItemsSource = dragItemsOne;
            xListBoxTwo.ItemsSource = dragItemsTwo;
            xListBoxThree.ItemsSource = dragItemsThree;
            xListBoxFour.ItemsSource = dragItemsFour;
            xListBoxFive.ItemsSource = dragItemsFive;
            xListBoxSix.ItemsSource = dragItemsSix;
        }
        private void OnDragQuery(object sender, DragDropQueryEventArgs e)
        {
            // Event args passed to method: e 
            // Event Sender info: sender 
            // all the items contained in e.Options 
            // Options.DragCue and options.ArrowCue allow you to replace the system cue with your own 
            // Options.Payload contains the data about to be transfered
            // Options.Parameter allows you to pass some data from the drag to the drop
            // Make sure ListBoxItems are the only drag sources, 
            // and we only do something when the drag starts ( Status == DragStatus.DragQuery )
            // else the drag will not start at all.
            ListBoxItem dragged_list_item = e.Options.Source as ListBoxItem; 
            // When the source is not a ListBoxItem inside a ListBox, source_list is null and no
            // payload or cue is set below.
            ListBox source_list = ItemsControl.ItemsControlFromItemContainer( dragged_list_item ) as ListBox;
            if (e.Options.Status == DragStatus.DragQuery && source_list != null){
                // The payload is the list's selected item. OnDropQuery and OnDropInfo read it back
                // as a DragItemClass.
                e.Options.Payload = source_list.SelectedItem;
                ContentControl cue = new ContentControl();
                // The cue shows the item with the same template it uses in its list, picked by its
                // templatevalue key.
                cue.ContentTemplate = this.Resources[ ( dragged_list_item.DataContext as DragItemClass).templatevalue ] as DataTemplate;
                cue.Content = source_list.SelectedItem;
                e.Options.DragCue = cue;
                e.Options.ArrowCue = RadDragAndDropManager.GenerateArrowCue();
            }
            // The drag query is accepted for every status, including sources where no payload was
            // set.
            e.QueryResult = true;
        }
        private void OnDragInfo(object sender, DragDropEventArgs e)
        {
            // Event args passed to method: e 
            // Event Sender info: sender 
            // all the items contained in e.Options 
            // e.Options.Parameter allows you to pass some data from Query to Info
            // NOTE: mostly this method will be left unimplemented.
            // No info is needed in order to do a normal drag/drop operation 
            // Nothing is needed unless you want to do some custom operations on drag success or if the drag was rejected
            ListBoxItem dragged_list_item = e.Options.Source as ListBoxItem; 
            ListBox source_list = ItemsControl.ItemsControlFromItemContainer(dragged_list_item) as ListBox;
            IList<DragItemClass> copy_from_list = source_list.ItemsSource as IList<DragItemClass>;
            DragItemClass payload = e.Options.Payload as DragItemClass;
            // Removing from the source on DragComplete, together with OnDropInfo adding to the
            // destination, makes a drag a move rather than a copy.
            if (e.Options.Status == DragStatus.DragComplete )
            {
                if ( payload  != null && copy_from_list.Contains( payload ) ) 
                {
                    copy_from_list.Remove( payload );
                }
            }
        }

        private void OnDropQuery(object sender, DragDropQueryEventArgs e)
        {
            // Event args passed to method: e 
            // Event Sender info: sender 
            // all the items contained in e.Options 
            // e.Options.Parameter allows you to pass some data from Query to Drop
            ItemsControl destination_itemscontrol = e.Options.Destination as ItemsControl;
            IList<DragItemClass> copy_to_list = destination_itemscontrol.ItemsSource as IList<DragItemClass>;
            DragItemClass datacontext = e.Options.Payload as DragItemClass;
            // DragItemClass does not override Equals, so Contains compares references. A drop onto
            // the list that already holds the item is refused, as is a drag with no payload.
            e.QueryResult = (datacontext != null && !copy_to_list.Contains( datacontext ) ); 
            // Query. Is the Drop (or the Drop area) valid
            // It is true if the ListBoxItem is not already in the Drop area, else false.
        }
        private void OnDropInfo(object sender, DragDropEventArgs e)
        {
            // Event args passed to method: e 
            // Event Sender info: sender 
            // all the items contained in e.Options 
            // e.Options.Parameter allows you to pass some data from Query to Info
            ItemsControl destination_itemscontrol = e.Options.Destination as ItemsControl;
            IList<DragItemClass> copy_to_list = destination_itemscontrol.ItemsSource as IList<DragItemClass>;
            DragItemClass payload = e.Options.Payload as DragItemClass;
            if (e.Options.Status == DragStatus.DropComplete)
            {
                // Keeps each instance at most once in a list, the same rule OnDropQuery checks.
                if ( !copy_to_list.Contains( payload ) )
                {
                    copy_to_list.Add(payload);
                }
            }
        }
    }
    /// <summary>
    /// Plain data holder with no change notification, so editing a property after the item is bound
    /// does not refresh the list. Equality is by reference, which the drag handlers rely on.
    /// </summary>
    public class DragItemClass
    {
        private int _id;
        public int id { get{ return _id; } set{ _id = value; } }
        private string _stringvalue;
        public string stringvalue { get{ return _stringvalue; } set{ _stringvalue = value; } }
        private SolidColorBrush _colorbrush;
        public SolidColorBrush colorbrush { get{ return _colorbrush; } set{ _colorbrush = value; } }
        private DateTime _datevalue;
        public DateTime datevalue { get{ return _datevalue; } set{ _datevalue = value; } }
        private string _templatevalue;
        public string templatevalue { get{ return _templatevalue; } set{ _templatevalue = value; } }
    }
}
