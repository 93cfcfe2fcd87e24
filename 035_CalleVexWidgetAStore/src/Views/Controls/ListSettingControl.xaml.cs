/*
 * Provides a templated settings bar. OnApplyTemplate looks up named parts (two combo boxes, a
 * slider, four radio buttons and two step buttons), and each part's setter unhooks the previous
 * part before hooking the new one. Input flows into dependency properties: the radio-button
 * handlers leave one of four option flags true, and the slider feeds DisplayModeValue. Their
 * callbacks and the combo handlers call RaiseSettingChanged or RaiseDisplayModeChanged, which
 * bubble routed events; RaiseSettingChanged first executes any bound Command with the control as
 * parameter. Hosts then read SelectedCategoryID, GetSortByCode and GetGetAllFreePaidRecentlyValue.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.Collections.Generic;
using System.ComponentModel;
using CalleVex.Widget.AStore.Models;
using System;


namespace CalleVex.Widget.AStore.Views.Controls
{
    /// <summary>
    /// As an ICommandSource, the control executes its Command on each call to RaiseSettingChanged.
    /// It copies the command's CanExecute result into IsEnabled whenever CanExecuteChanged fires.
    /// </summary>
    public class ListSettingControl : UserControl, ICommandSource, System.ComponentModel.INotifyPropertyChanged
    {
        #region Custom Events

        /// <summary>
        /// Bubbles from this control up to its ancestors. RaiseSettingChanged raises it for option,
        /// category and sort changes, after any bound Command has run.
        /// </summary>
        public static readonly RoutedEvent SettingChangedEvent
            = EventManager.RegisterRoutedEvent("SettingChanged",
                                               RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ListSettingControl));
        public event RoutedEventHandler SettingChanged
        {
            add
            {
                AddHandler(SettingChangedEvent, value);
            }
            remove
            {
                RemoveHandler(SettingChangedEvent, value);
            }
        }

        /// <summary>
        /// OnDisplayModeValueChanged raises this each time DisplayModeValue takes a new value. The
        /// first value copied from the slider differs from the -1.0 default, so it raises this
        /// event as well.
        /// </summary>
        public static readonly RoutedEvent DisplayModeChangedEvent
            = EventManager.RegisterRoutedEvent("DisplayModeChanged",
                                               RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ListSettingControl));
        public event RoutedEventHandler DisplayModeChanged
        {
            add
            {
                AddHandler(DisplayModeChangedEvent, value);
            }
            remove
            {
                RemoveHandler(DisplayModeChangedEvent, value);
            }
        }

        #endregion

        #region Dependency Properties

        public static readonly DependencyProperty CategoryListProperty =
            DependencyProperty.Register("CategoryList", typeof(List<string>), typeof(ListSettingControl), new PropertyMetadata(null));

        public static readonly DependencyProperty SubCategoryListProperty =
            DependencyProperty.Register("SubCategoryList", typeof(List<string>), typeof(ListSettingControl), new PropertyMetadata(null));

        /// <summary>
        /// A change of this property's value calls ChangeSortBy with the new SettingMode.
        /// </summary>
        public static readonly DependencyProperty ModeProperty =
          DependencyProperty.Register("Mode", typeof(SettingMode), typeof(ListSettingControl),
          new PropertyMetadata(new PropertyChangedCallback(OnModeChanged)));

        /// <summary>
        /// Defaults to true, so the All option starts as the chosen one. It binds two-way by
        /// default, so a bound source receives the radio-button updates without setting a mode.
        /// Journal keeps its value in navigation journal entries.
        /// </summary>
        public static readonly DependencyProperty IsAllOptionProperty =
          DependencyProperty.Register("IsAllOption", typeof(bool), typeof(ListSettingControl), new FrameworkPropertyMetadata(true,
            FrameworkPropertyMetadataOptions.Journal | FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            new PropertyChangedCallback(OnIsAllOptionChanged)));

        /// <summary>
        /// This flag and the next two default to false, the bool default. Their callbacks, like
        /// IsAllOption's, raise SettingChanged only when the new value is true.
        /// </summary>
        public static readonly DependencyProperty IsFreeOptionProperty =
          DependencyProperty.Register("IsFreeOption", typeof(bool), typeof(ListSettingControl),
          new PropertyMetadata(new PropertyChangedCallback(OnIsFreeOptionChanged)));

        public static readonly DependencyProperty IsPaidOptionProperty =
          DependencyProperty.Register("IsPaidOption", typeof(bool), typeof(ListSettingControl),
          new PropertyMetadata(new PropertyChangedCallback(OnIsPaidOptionChanged)));

        public static readonly DependencyProperty IsRecentlyOptionProperty =
       DependencyProperty.Register("IsRecentlyOption", typeof(bool), typeof(ListSettingControl),
       new PropertyMetadata(new PropertyChangedCallback(OnIsRecentlyOptionChanged)));

        public bool IsAllOption
        {
            get { return (bool)GetValue(IsAllOptionProperty); }
            set { SetValue(IsAllOptionProperty, value); }
        }

        public bool IsFreeOption
        {
            get { return (bool)GetValue(IsFreeOptionProperty); }
            set { SetValue(IsFreeOptionProperty, value); }
        }

        public bool IsPaidOption
        {
            get { return (bool)GetValue(IsPaidOptionProperty); }
            set { SetValue(IsPaidOptionProperty, value); }
        }

        public bool IsRecentlyOption
        {
            get { return (bool)GetValue(IsRecentlyOptionProperty); }
            set { SetValue(IsRecentlyOptionProperty, value); }
        }


        /// <summary>
        /// Defaults to -1. OnCategoryValueChanged raises no event for the first change away from
        /// -1.
        /// </summary>
        public static readonly DependencyProperty CategoryValueProperty =
            DependencyProperty.Register("CategoryValue", typeof(Int32), typeof(ListSettingControl), new PropertyMetadata(-1, new PropertyChangedCallback(OnCategoryValueChanged)));

        public static readonly DependencyProperty SortByValueProperty =
            DependencyProperty.Register("SortByValue", typeof(Int32), typeof(ListSettingControl), new PropertyMetadata(-1, new PropertyChangedCallback(OnSortByValueChanged)));

        /// <summary>
        /// The -1.0 default lies outside the 0 to 2 range the step buttons keep to, so the first
        /// copied slider value always counts as a change.
        /// </summary>
        public static readonly DependencyProperty DisplayModeValueProperty =
            DependencyProperty.Register("DisplayModeValue", typeof(Double), typeof(ListSettingControl), new PropertyMetadata(-1.0, new PropertyChangedCallback(OnDisplayModeValueChanged)));

        /// <summary>
        /// Defaults to null. ChangeSortBy clears this list in place, so the List instance the
        /// caller assigned is itself emptied.
        /// </summary>
        public static readonly DependencyProperty SortByListProperty =
            DependencyProperty.Register("SortByList", typeof(List<ListSettingControlSortByInfo>), typeof(ListSettingControl), new PropertyMetadata(new PropertyChangedCallback(OnSortByListChanged)));


        #endregion

        #region Public Properties


        public SettingMode Mode { get; set; }


        public int SortByValue
        {
            get
            {
                return (Int32)GetValue(SortByValueProperty);
            }
            set
            {
                SetValue(SortByValueProperty, value);
            }
        }

        public Int32 CategoryValue
        {
            get
            {
                return (Int32)GetValue(CategoryValueProperty);
            }
            set
            {
                SetValue(CategoryValueProperty, value);
            }
        }

        public String SubCategoryValue { get; set; }

        public Double DisplayModeValue
        {
            get
            {
                return (Double)GetValue(DisplayModeValueProperty);
            }
            set
            {
                SetValue(DisplayModeValueProperty, value);
            }
        }

        public List<string> CategoryList
        {
            get
            {
                return (List<string>)GetValue(CategoryListProperty);
            }
            set
            {
                SetValue(CategoryListProperty, value);
            }
        }

        public List<string> SubCategoryList
        {
            get
            {
                return (List<string>)GetValue(SubCategoryListProperty);
            }
            set
            {
                SetValue(SubCategoryListProperty, value);
            }
        }

        public List<ListSettingControlSortByInfo> SortByList
        {
            get
            {
                return (List<ListSettingControlSortByInfo>)GetValue(SortByListProperty);
            }
            set
            {
                SetValue(SortByListProperty, value);
            }
        }

        /// <summary>
        /// Only CategoryListComboBox_SelectionChanged sets this, from the selected item's
        /// CategoryID. It stays null until a category is selected and keeps its last value when the
        /// selection is cleared.
        /// </summary>
        public String SelectedCategoryID { get; set; }

        #endregion


        #region Template Parts
        
        private Slider displayModeSlider;
        /// <summary>
        /// Unsubscribing before subscribing leaves a single ValueChanged handler, even when the
        /// same slider is assigned again, as TemplatePart_Loaded does. Unloaded is added only for a
        /// non-null part, and its handler removes itself.
        /// </summary>
        public Slider DisplayModeSlider
        {
            get { return displayModeSlider; }
            set
            {
                if (displayModeSlider != null)
                    displayModeSlider.ValueChanged -= new System.Windows.RoutedPropertyChangedEventHandler<double>(DisplayModeSlider_ValueChanged);
    
                
                displayModeSlider = value;
                
                if (displayModeSlider != null)
                {
                    displayModeSlider.ValueChanged += 
                        new System.Windows.RoutedPropertyChangedEventHandler<double>(DisplayModeSlider_ValueChanged);

                    // Starts the Unloaded/Loaded cycle that drops ValueChanged while the slider is
                    // out of the tree and restores it when the slider returns.
                    this.displayModeSlider.Unloaded += DisplayModeSlider_Unloaded;
                }
            }
        }

        /// <summary>
        /// Once the slider unloads, both handlers are dropped. They are attached again when the
        /// slider loads again or a later OnApplyTemplate runs.
        /// </summary>
        private void DisplayModeSlider_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // A sender that is not a Slider is ignored and keeps its handlers.
            var element = sender as Slider;
            if (element != null)
            {
                element.Unloaded -= DisplayModeSlider_Unloaded;
                element.ValueChanged -= DisplayModeSlider_ValueChanged;
                // Loaded takes the place of Unloaded. When the part comes back,
                // TemplatePart_Loaded re-runs the setter, which adds ValueChanged and Unloaded
                // again.
                element.Loaded += TemplatePart_Loaded;
            }
        }

        /// <summary>
        /// Runs once per reload: it removes itself, then assigns the field back to its own property
        /// so the setter redoes the hook-up.
        /// </summary>
        private void TemplatePart_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ((FrameworkElement)sender).Loaded -= TemplatePart_Loaded;
            // The sender is compared by reference with the current fields. A part replaced by a
            // later OnApplyTemplate matches none of them and stays unhooked.
            if (sender == displayModeSlider)
                DisplayModeSlider = displayModeSlider;
            else if (sender == sliderLeftButton)
                SliderLeftButton = sliderLeftButton;
            else if (sender == sliderRightButton)
                SliderRightButton = sliderRightButton;
        }

        
        private Button sliderLeftButton;
        /// <summary>
        /// Private, unlike DisplayModeSlider, but wired the same way, with Click in place of
        /// ValueChanged in the hook, unhook and reload cycle.
        /// </summary>
        private Button SliderLeftButton
        {
            get { return sliderLeftButton; }
            set
            {
                if ( sliderLeftButton != null )
                    sliderLeftButton.Click -= OnSliderLeftClick;


                sliderLeftButton = value;

                if ( sliderLeftButton != null )
                {
                    sliderLeftButton.Click += OnSliderLeftClick;
                    this.sliderLeftButton.Unloaded += SliderLeftButton_Unloaded;
                }
            }
        }

        /// <summary>
        /// Same drop-and-rehook cycle as the slider's Unloaded handler, applied to Click.
        /// </summary>
        private void SliderLeftButton_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            var element = sender as Button;

            if (element != null)
            {
                element.Unloaded -= SliderLeftButton_Unloaded;
                element.Click -= OnSliderLeftClick;
                element.Loaded += TemplatePart_Loaded;
            }

        }



        private Button sliderRightButton;
        /// <summary>
        /// Works like SliderLeftButton, for the button that steps the slider up.
        /// </summary>
        private Button SliderRightButton
        {
            get { return sliderRightButton; }
            set
            {
                if (sliderRightButton != null)
                    sliderRightButton.Click -= OnSliderRightClick;


                sliderRightButton = value;

                if (sliderRightButton != null)
                {
                    sliderRightButton.Click += OnSliderRightClick;
                    this.sliderRightButton.Unloaded += SliderRightButton_Unloaded;
                }
            }
        }

        /// <summary>
        /// Same cycle as the left button's Unloaded handler, with OnSliderRightClick as the Click
        /// handler.
        /// </summary>
        private void SliderRightButton_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            var element = sender as Button;

            if (element != null)
            {
                element.Unloaded -= SliderRightButton_Unloaded;
                element.Click -= OnSliderRightClick;
                element.Loaded += TemplatePart_Loaded;
            }
        }


        private ComboBox sortByListComboBox;
        /// <summary>
        /// Hooks SelectionChanged only and adds no Unloaded handler, so it stays hooked while the
        /// combo box is unloaded. The next OnApplyTemplate swaps it.
        /// </summary>
        private ComboBox SortByListComboBox
        {
            get { return sortByListComboBox; }
            set
            {
                if (sortByListComboBox != null)
                    sortByListComboBox.SelectionChanged -= SortByListComboBox_SelectionChanged;

                sortByListComboBox = value;

                if (sortByListComboBox != null)
                {
                    sortByListComboBox.SelectionChanged += SortByListComboBox_SelectionChanged;
                }

            }
        }

        private void SortByListComboBox_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            var element = sender as ComboBox;

            if (element != null)
            {
                element.Unloaded -= SortByListComboBox_Unloaded;
                element.SelectionChanged -= SortByListComboBox_SelectionChanged;
            }
        }

        private ComboBox categoryListComboBox;
        /// <summary>
        /// Same pattern as SortByListComboBox. Its SelectionChanged handler also records
        /// SelectedCategoryID.
        /// </summary>
        private ComboBox CategoryListComboBox
        {
            get { return categoryListComboBox; }
            set
            {
                if (categoryListComboBox != null)
                    categoryListComboBox.SelectionChanged -= CategoryListComboBox_SelectionChanged;

                categoryListComboBox = value;

                if (categoryListComboBox != null)
                {
                    categoryListComboBox.SelectionChanged += CategoryListComboBox_SelectionChanged;
                }
            }
        }

        private void CategoryListComboBox_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            var element = sender as ComboBox;
            if (element != null)
            {
                element.Unloaded -= CategoryListComboBox_Unloaded;
                element.SelectionChanged -= CategoryListComboBox_SelectionChanged;
            }
        }


        private RadioButton allOptionRadioButton;
        /// <summary>
        /// Each of the four radio-button setters hooks Checked only. The matching handler sets its
        /// own option flag true and the other three false.
        /// </summary>
        public RadioButton AllOptionRadioButton
        {
            get { return allOptionRadioButton; }
            set
            {
                if (allOptionRadioButton != null)
                    allOptionRadioButton.Checked -= AllOptionRadioButton_Checked;

                allOptionRadioButton = value;

                if (allOptionRadioButton != null)
                {
                    allOptionRadioButton.Checked += AllOptionRadioButton_Checked;
                }

            }
        }

        private void AllOptionRadioButton_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            var element = sender as RadioButton;

            if (element != null)
            {
                element.Unloaded -= AllOptionRadioButton_Unloaded;
                element.Checked -= AllOptionRadioButton_Checked;
            }
        }

        
        private RadioButton freeOptionRadioButton;
        public RadioButton FreeOptionRadioButton
        {
            get { return freeOptionRadioButton; }
            set
            {
                if (freeOptionRadioButton != null)
                    freeOptionRadioButton.Checked -= FreeOptionRadioButton_Checked;

                freeOptionRadioButton = value;

                if (freeOptionRadioButton != null)
                {
                    freeOptionRadioButton.Checked += FreeOptionRadioButton_Checked;
                }
            }
        }
        

        private void FreeOptionRadioButton_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            var element = sender as RadioButton;

            if (element != null)
            {
                element.Unloaded -= FreeOptionRadioButton_Unloaded;
                element.Checked -= FreeOptionRadioButton_Checked;
            }
        }
        

        private RadioButton paidOptionRadioButton;
        public RadioButton PaidOptionRadioButton
        {
            get { return paidOptionRadioButton; }
            set
            {
                if (paidOptionRadioButton != null)
                    paidOptionRadioButton.Checked -= PaidOptionRadioButton_Checked;

                paidOptionRadioButton = value;

                if (paidOptionRadioButton != null)
                {
                    paidOptionRadioButton.Checked += PaidOptionRadioButton_Checked;
                }
            }
        }
        

        private void PaidOptionRadioButton_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            var element = sender as RadioButton;

            if (element != null)
            {
                element.Unloaded -= PaidOptionRadioButton_Unloaded;
                element.Checked -= PaidOptionRadioButton_Checked;
            }
        }
        

        private RadioButton recentlyOptionRadioButton;
        public RadioButton RecentlyOptionRadioButton
        {
            get { return recentlyOptionRadioButton; }
            set
            {
                if (recentlyOptionRadioButton != null)
                    recentlyOptionRadioButton.Checked -= RecentlyOptionRadioButton_Checked;

                recentlyOptionRadioButton = value;

                if (recentlyOptionRadioButton != null)
                {
                    recentlyOptionRadioButton.Checked += RecentlyOptionRadioButton_Checked;
                }
            }
        }
        

        private void RecentlyOptionRadioButton_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            var element = sender as RadioButton;

            if (element != null)
            {
                element.Unloaded -= RecentlyOptionRadioButton_Unloaded;
                element.Checked -= RecentlyOptionRadioButton_Checked;
            }
        }
        

        #endregion
        
        #region ICommandSource implementation

        /// <summary>
        /// Backed by CommandProperty, whose callback moves the CanExecuteChanged subscription from
        /// the old command to the new one.
        /// </summary>
        [Category("Command Properties")]
        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        /// <summary>
        /// RaiseSettingChanged sets this to the control itself before executing, so a value a host
        /// placed here is replaced at the first setting change.
        /// </summary>
        [Category("Command Properties")]
        public object CommandParameter
        {
            get
            {
                return GetValue(CommandParameterProperty);
            }

            set
            {
                SetValue(CommandParameterProperty, value);
            }
        }

        /// <summary>
        /// Passed only to a RoutedCommand's CanExecute and Execute; calls on a plain ICommand do
        /// not use it.
        /// </summary>
        [Category("Command Properties")]
        public IInputElement CommandTarget
        {
            get
            {
                return (IInputElement)GetValue(CommandTargetProperty);
            }

            set
            {
                SetValue(CommandTargetProperty, value);
            }
        }

        //light weight DependencyProperty registration for Commands
        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(ListSettingControl),
            new FrameworkPropertyMetadata((object)null));

        /// <summary>
        /// Registered with OnCommandChanged, so each new Command value moves the CanExecuteChanged
        /// subscription.
        /// </summary>
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(ListSettingControl),
            new FrameworkPropertyMetadata((ICommand)null, new PropertyChangedCallback(OnCommandChanged)));

        public static readonly DependencyProperty CommandTargetProperty =
            DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(ListSettingControl),
            new FrameworkPropertyMetadata((IInputElement)null));

        

        //Command dependency property change callback.
        private static void OnCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The callback is registered only for this type, so the cast holds.
            ListSettingControl senderButton = (ListSettingControl)d;
            senderButton.HookUpCommand((ICommand)e.OldValue, (ICommand)e.NewValue);
        }

        //add property changed handler for the Command property
        EventHandler canExecuteChangedHandler;
        static void cs_Unloaded(object sender, RoutedEventArgs e)
        {
            ((FrameworkElement)sender).Unloaded -= cs_Unloaded;
            ListSettingControl cs = sender as ListSettingControl;
            if (cs != null)
            {
                cs.Command = null;
                // Clears only the handler of the instance that unloaded.
                cs.canExecuteChangedHandler = null;
            }
        }

        //remove existing command and add new command
        void HookUpCommand(ICommand oldCommand, ICommand newCommand)
        {
            // Removal is skipped for a null old command. Add still runs for a null new command,
            // and then it only stores the handler.
            if (oldCommand != null)
            {
                RemoveCommand(oldCommand, newCommand);
            }
            AddCommand(oldCommand, newCommand);
        }

        //remove CanExecuteChanged handler
        void RemoveCommand(ICommand oldCommand, ICommand newCommand)
        {
            // A fresh delegate for the same instance method on this same instance equals the one
            // added earlier, so -= removes that handler.
            EventHandler handler = new EventHandler(CanExecuteChanged);
            oldCommand.CanExecuteChanged -= handler;

        }

        //add CanExecuteChanged handler
        void AddCommand(ICommand oldCommand, ICommand newCommand)
        {
            EventHandler handler = new EventHandler(CanExecuteChanged);

            // Stored in an instance field, so each control keeps its own handler alive.
            canExecuteChangedHandler = handler;

            // With a null command, the stored handler is kept but attached to nothing.
            if (newCommand != null)
            {
                newCommand.CanExecuteChanged += canExecuteChangedHandler;

            }
        }

        //can execute changed handler.
        void CanExecuteChanged(object sender, EventArgs e)
        {

            // IsEnabled follows CanExecute only when the subscribed command raises this event.
            // With a null Command, IsEnabled is left unchanged.
            if (this.Command != null)
            {
                RoutedCommand command = this.Command as RoutedCommand;

                //if command is routed command(sxs's or WPF's), enable/disable simply relies on CanExecute
                if (command != null)
                {
                    // Routed commands are queried against CommandTarget; a plain ICommand receives
                    // only the parameter.
                    if (command.CanExecute(CommandParameter, this.CommandTarget))
                    {
                        this.IsEnabled = true;
                    }
                    else
                    {
                        this.IsEnabled = false;
                    }
                }
                //if not, the sender's IsEnabled depends on the Enable's vaule.
                else
                {
                    if (Command.CanExecute(CommandParameter))
                    {
                        this.IsEnabled = true;
                    }
                    else
                    {
                        this.IsEnabled = false;
                    }
                }
            }

        }

        #endregion

        #region INotify Members

        private event System.ComponentModel.PropertyChangedEventHandler propertyChangedHandler;

        /// <summary>
        /// Both accessors are marked Synchronized, so subscribing and unsubscribing on one instance
        /// lock on that instance and do not interleave.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add
            {
                propertyChangedHandler += value;
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove
            {
                propertyChangedHandler -= value;
            }
        }

        /// <summary>
        /// Calls the subscribers with this control as sender. Nothing is raised when there are no
        /// subscribers.
        /// </summary>
        protected virtual void OnPropertyChanged(System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Raise the event to any listeners
            if (propertyChangedHandler != null) { propertyChangedHandler(this, e); }
        }

        private void OnPropertyChanged(String propertyName)
        {
            OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Routed event handlers and other sub routines


        /// <summary>
        /// Clears the other three flags before setting its own, so only the final true assignment
        /// passes the callbacks' true-only check and SettingChanged fires once. For example,
        /// checking Recently while All is true: All goes false with no event, then Recently goes
        /// true with one event.
        /// </summary>
        private void RecentlyOptionRadioButton_Checked(object sender, RoutedEventArgs e)
        {

            // A chained assignment stores right to left: IsPaidOption first, then IsFreeOption,
            // then IsAllOption.
            this.IsAllOption = this.IsFreeOption = this.IsPaidOption = false;
            this.IsRecentlyOption = true;
        }

        /// <summary>
        /// Same clear-then-set order as the Recently handler, ending with IsPaidOption true.
        /// </summary>
        private void PaidOptionRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            this.IsAllOption = this.IsFreeOption = this.IsRecentlyOption = false;
            this.IsPaidOption = true;
        }

        /// <summary>
        /// Same clear-then-set order, ending with IsFreeOption true.
        /// </summary>
        private void FreeOptionRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            this.IsAllOption = this.IsPaidOption = this.IsRecentlyOption = false;
            this.IsFreeOption = true;
        }


        /// <summary>
        /// Same clear-then-set order, ending with IsAllOption true, which restores its default
        /// state.
        /// </summary>
        private void AllOptionRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            this.IsFreeOption = this.IsPaidOption = this.IsRecentlyOption = false;
            this.IsAllOption = true;
        }

        /// <summary>
        /// Steps the slider down by one unless it is at 0 or below: 2 becomes 1, 1 becomes 0, and 0
        /// stays. Needs the slider template part to be present.
        /// </summary>
        private void OnSliderLeftClick(object sender, RoutedEventArgs e)
        {
            if ( this.DisplayModeSlider.Value <= 0 )
                return;

            this.DisplayModeSlider.Value = this.DisplayModeSlider.Value - 1;
        }
        
        /// <summary>
        /// Steps the slider up by one unless it is at 2 or above. For whole values, 0 becomes 1, 1
        /// becomes 2, and 2 stays.
        /// </summary>
        private void OnSliderRightClick(object sender, RoutedEventArgs e)
        {
            if ( this.DisplayModeSlider.Value >= 2 )  
                return;
            
            this.DisplayModeSlider.Value = this.DisplayModeSlider.Value + 1;
        }
        
        private static void OnSortByValueChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
        }

        private static void OnSortByListChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
        }

        /// <summary>
        /// Runs only when DisplayModeValue actually changes value. Assigning the same value again
        /// raises nothing, because dependency property callbacks fire only on a real change.
        /// </summary>
        private static void OnDisplayModeValueChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            ListSettingControl ctrl = (ListSettingControl)obj;
            ctrl.RaiseDisplayModeChanged();
        }

        /// <summary>
        /// A selection change in the sort combo box raises SettingChanged. Hosts read the new code
        /// through GetSortByCode.
        /// </summary>
        private void SortByListComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != e.RemovedItems)
            {
                this.RaiseSettingChanged();
            }
        }

        /// <summary>
        /// Ignores a change whose old value is the -1 default. For example, -1 to 3 raises nothing,
        /// and a later 3 to 5 raises SettingChanged.
        /// </summary>
        private static void OnCategoryValueChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
        {
            if ( (int)args.OldValue == -1 )
                return;

            ListSettingControl ctrl = (ListSettingControl)obj;
            ctrl.RaiseSettingChanged();
        }

        /// <summary>
        /// Items must be Category instances, because any other item type makes this cast throw
        /// InvalidCastException. A null selection leaves SelectedCategoryID at its previous value.
        /// </summary>
        private void CategoryListComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if(CategoryListComboBox.SelectedItem != null)
                SelectedCategoryID = ((Category)CategoryListComboBox.SelectedItem).CategoryID;

            // WPF always passes non-null event args here. A direct call with null only updates
            // SelectedCategoryID and does not raise SettingChanged.
            if (e != null)
            {
                this.RaiseSettingChanged();
            }
        }

    
        /// <summary>
        /// Raises SettingChanged only when the new value is true: true to false raises nothing, and
        /// false to true raises once. The three callbacks below follow the same rule.
        /// </summary>
        private static void OnIsAllOptionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            bool? a = args.NewValue as bool?;
            bool b = a.GetValueOrDefault();
            if (b == true && a.HasValue == true)
                ((ListSettingControl)obj).RaiseSettingChanged();
        
        }

        private static void OnIsFreeOptionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            bool? a = args.NewValue as bool?;
            bool b = a.GetValueOrDefault();

            if (b == true && a.HasValue == true)
                ((ListSettingControl)obj).RaiseSettingChanged();
        }

        private static void OnIsPaidOptionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            bool? a = args.NewValue as bool?;
            bool b = a.GetValueOrDefault();

            if (b == true && a.HasValue == true)
                ((ListSettingControl)obj).RaiseSettingChanged();
        }

        private static void OnIsRecentlyOptionChanged(DependencyObject obj, DependencyPropertyChangedEventArgs args)
        {
            bool? a = args.NewValue as bool?;
            bool b = a.GetValueOrDefault();

            if (b == true && a.HasValue == true)
                ((ListSettingControl)obj).RaiseSettingChanged();
        }

        /// <summary>
        /// Runs when ModeProperty's value changes and passes the new mode to ChangeSortBy.
        /// </summary>
        private static void OnModeChanged( DependencyObject obj, DependencyPropertyChangedEventArgs args )
        {
            ListSettingControl ctrl = (ListSettingControl)obj;
            SettingMode mode = (SettingMode)args.NewValue;
            ctrl.ChangeSortBy(mode);
        }

        /// <summary>
        /// Copies the slider value into DisplayModeValue, whose callback raises DisplayModeChanged.
        /// This is the only path from the slider to that event.
        /// </summary>
        private void DisplayModeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            this.DisplayModeValue = DisplayModeSlider.Value;
        }
        
        /// <summary>
        /// Empties the current SortByList in place, and returns early when none is set.
        /// List&lt;T&gt; raises no collection-change notification, so this alone does not refresh a
        /// control showing the list.
        /// </summary>
        private void ChangeSortBy(SettingMode mode)
        {
            if (this.SortByList != null)
            {
                this.SortByList.Clear();
            }
            else
                return;

            switch (mode)
            {
                case SettingMode.Normal:
                    break;
                    
                case SettingMode.PerchaseHistory:
                    break;
                    
                case SettingMode.UseCategory:
                    break;
                    
                case SettingMode.MyDownload:
                    break;

                case SettingMode.SearchResult:
                    break;

                default:
                    break;
            }
        }


        /// <summary>
        /// Each lookup uses as, so a part the template lacks, or one of another type, yields null;
        /// the setter then unhooks the previous part and stores null. Parts are fetched on every
        /// template application, so the handlers follow the newest template.
        /// </summary>
        public override void OnApplyTemplate()
        {
 	        base.OnApplyTemplate();
                       
            this.SortByListComboBox = this.GetTemplateChild("ui_cbxSortByList") as ComboBox;
            this.CategoryListComboBox = this.GetTemplateChild("ui_cbxCategory") as ComboBox;   
            this.DisplayModeSlider = this.GetTemplateChild("ui_sldListSettingDisplayMode") as Slider;
            this.AllOptionRadioButton = this.GetTemplateChild("ui_rdbAllOption") as RadioButton;
            this.FreeOptionRadioButton = this.GetTemplateChild("ui_rdbFreeOption") as RadioButton;
            this.PaidOptionRadioButton = this.GetTemplateChild("ui_rdbPaidOption") as RadioButton;
            this.RecentlyOptionRadioButton = this.GetTemplateChild("ui_rdbRecentlyOption") as RadioButton;
            this.SliderRightButton = this.GetTemplateChild("ui_btnSliderRight") as Button;
            this.SliderLeftButton = this.GetTemplateChild("ui_btnSliderLeft") as Button;
        }
        

        /// <summary>
        /// Sends this control as CommandParameter, so the host can read all the current settings.
        /// The SettingChanged routed event is raised whether or not a Command is bound.
        /// </summary>
        private void RaiseSettingChanged()
        {
            // The command runs synchronously before the routed event, so command work is done
            // before any SettingChanged handler runs.
            if (Command != null)
            {
                RoutedCommand command = Command as RoutedCommand;

                CommandParameter = this;

                // A RoutedCommand is executed against CommandTarget; any other ICommand receives
                // only the parameter.
                if (command != null)
                    command.Execute(CommandParameter, CommandTarget);
                else
                    Command.Execute(CommandParameter);
            }
            RaiseEvent(new RoutedEventArgs(ListSettingControl.SettingChangedEvent));
        }

        /// <summary>
        /// Bubbles DisplayModeChanged without touching Command, so display-mode changes never
        /// execute the command.
        /// </summary>
        private void RaiseDisplayModeChanged()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(ListSettingControl.DisplayModeChangedEvent);
            RaiseEvent(newEventArgs);
        }

        /// <summary>
        /// Returns the code of the first true flag in the order All, Free, Paid, Recently. For
        /// example, with isFree and isPaid both true the result is "02".
        /// </summary>
        private string GetAllFreePaidRecentlyValue(bool isAll,bool isFree, bool isPaid, bool isRecently)
        {
            if (isAll)
            {
                return "01";
            }

            if (isFree)
            {
                return "02";
            }

            if (isPaid)
            {
                return "03";
            }

            if (isRecently)
            {
                return "04";
            }

            // Reached only when all four flags are false, for instance after a host binding sets
            // IsAllOption false without setting another flag.
            return "Error";

        }

        /// <summary>
        /// Reads the four option dependency properties and passes them to
        /// GetAllFreePaidRecentlyValue.
        /// </summary>
        public string GetGetAllFreePaidRecentlyValue()
        {
            return GetAllFreePaidRecentlyValue(this.IsAllOption, this.IsFreeOption, this.IsPaidOption, this.IsRecentlyOption);
        }
        

        /// <summary>
        /// Requires the sort combo box part. The explicit cast throws InvalidCastException for
        /// items that are not ListSettingControlSortByInfo.
        /// </summary>
        public string GetSortByCode()
        {
            ListSettingControlSortByInfo info;

            info = (ListSettingControlSortByInfo)this.SortByListComboBox.SelectedItem;

            // No selection returns an empty string rather than null.
            if (info == null)
                return string.Empty;

            return info.SortByCode;
        }

        /// <summary>
        /// DisplayMode spans 0 to 2, the same bounds at which the slider step buttons stop.
        /// </summary>
        public  enum DisplayMode : int { Small = 0, Normal, Big };
        public  enum SortMode : int { Best = 0, Top10, Free };        
        /// <summary>
        /// SettingMode is the type of ModeProperty and the argument of ChangeSortBy.
        /// </summary>
        public  enum SettingMode : int { Normal = 0, PerchaseHistory, UseCategory, MyDownload, SearchResult };        
        
        #endregion


    }
}
