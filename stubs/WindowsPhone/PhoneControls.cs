// Stand-in for the Windows Phone runtime and toolkit, not the real SDK: pages, the frame, the
// LongListSelector, transitions and the application bar, as ContactQR calls them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace Microsoft.Phone.Controls
{
    public class PhoneApplicationPage : FrameworkElement
    {
        public Shell.ApplicationBar ApplicationBar { get; set; }
        public NavigationService NavigationService { get; internal set; }
        protected internal virtual void OnNavigatedTo(NavigationEventArgs e) { }
        protected internal virtual void OnNavigatedFrom(NavigationEventArgs e) { }
    }

    public class PhoneApplicationFrame : FrameworkElement
    {
        private readonly Stack<PhoneApplicationPage> backStack = new();
        public object Content { get; private set; }

        public bool Navigate(Uri source)
        {
            // A new page of the x:Class of the app's XAML at that path, found ignoring case.
            Assembly app = Application.Current.GetType().Assembly;
            string type = (string)Xaml.Read(app, source.OriginalString).Attribute(Xaml.X + "Class");
            PhoneApplicationPage page = (PhoneApplicationPage)Activator.CreateInstance(app.GetType(type, true));
            page.NavigationService = new NavigationService(this);
            if (Content != null) backStack.Push((PhoneApplicationPage)Content);
            Show(page);
            return true;
        }

        public void GoBack() => Show(backStack.Pop());

        private void Show(PhoneApplicationPage page)
        {
            (Content as PhoneApplicationPage)?.OnNavigatedFrom(new NavigationEventArgs());
            Content = page;
            page.OnNavigatedTo(new NavigationEventArgs());
            page.RaiseLoaded();
        }
    }

    public class GroupViewOpenedEventArgs : RoutedEventArgs { public ItemsControl ItemsControl { get; internal set; } }

    public class GroupViewClosingEventArgs : CancelEventArgs
    {
        public ItemsControl ItemsControl { get; internal set; }
        public object SelectedGroup { get; internal set; }
    }

    public class LongListSelector : FrameworkElement
    {
        private IEnumerable itemsSource;
        private object selectedItem;
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<GroupViewOpenedEventArgs> GroupViewOpened;
        public event EventHandler<GroupViewClosingEventArgs> GroupViewClosing;

        // Another source clears the selection.
        public IEnumerable ItemsSource
        {
            get => itemsSource;
            set { if (itemsSource != value) { itemsSource = value; SelectedItem = null; } }
        }

        // Setting another item raises SelectionChanged, as a tap on it does.
        public object SelectedItem
        {
            get => selectedItem;
            set { if (selectedItem != value) { selectedItem = value; SelectionChanged?.Invoke(this, new SelectionChangedEventArgs()); } }
        }

        // The open group view (null while closed) and the group last scrolled to.
        public ItemsControl GroupView { get; private set; }
        public object ScrolledToGroup { get; private set; }

        public void DisplayGroupView()
        {
            GroupView = new ItemsControl();
            GroupView.Items.AddRange(itemsSource.Cast<object>());
            GroupViewOpened?.Invoke(this, new GroupViewOpenedEventArgs { ItemsControl = GroupView });
        }

        public void CloseGroupView() => GroupView = null;
        public void ScrollToGroup(object group) => ScrolledToGroup = group;

        // Stands for the user's tap on a group in the open group view (no public member in the
        // real control): raises GroupViewClosing and closes unless that is cancelled.
        public void TapGroup(object group)
        {
            GroupViewClosingEventArgs e = new GroupViewClosingEventArgs { ItemsControl = GroupView, SelectedGroup = group };
            GroupViewClosing?.Invoke(this, e);
            if (!e.Cancel) CloseGroupView();
        }
    }

    public interface ITransition
    {
        event EventHandler Completed;
        void Begin();
    }

    // Nothing is rendered, so a transition completes as it begins; a null element is allowed.
    public class TransitionElement : ITransition
    {
        public event EventHandler Completed;
        public ITransition GetTransition(UIElement element) => new TransitionElement();
        public void Begin() => Completed?.Invoke(this, EventArgs.Empty);
    }

    public class SwivelTransition : TransitionElement { }

    public enum TurnstileTransitionMode { BackwardIn }

    public class TurnstileTransition : TransitionElement { public TurnstileTransitionMode Mode { get; set; } }
}

namespace Microsoft.Phone.Shell
{
    public enum ApplicationBarMode { Default }

    public class ApplicationBar
    {
        public ApplicationBarMode Mode { get; set; }
        public double Opacity { get; set; }
        public List<ApplicationBarMenuItem> Buttons { get; } = new();
        public List<ApplicationBarMenuItem> MenuItems { get; } = new();
    }

    public class ApplicationBarMenuItem
    {
        public event EventHandler Click;
        public string Text { get; set; }
        public bool IsEnabled { get; set; } = true;

        // Stands for the user's tap, which has no public member in the real item.
        public void Tap() { if (IsEnabled) Click?.Invoke(this, EventArgs.Empty); }
    }

    public class ApplicationBarIconButton : ApplicationBarMenuItem { public Uri IconUri { get; set; } }
}
