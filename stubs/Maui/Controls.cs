// Stand-in for Microsoft.Maui.Controls (MAUI 9): the element tree, Shell navigation, commands, dialogs and MessagingCenter,
// with only the members the app calls. Dialog answers come from the user's taps queued on StandIn.Phone.
using System.Globalization;
using System.Reflection;
using System.Windows.Input;
using Microsoft.Extensions.DependencyInjection;
using StandIn;

namespace Microsoft.Maui.Controls
{
    public class BindableProperty
    {
        internal object DefaultValue { get; private init; }

        /// <summary>
        /// Only the default value is kept; the name, return type and declaring type are ignored.
        /// MAUI records them and checks the default against the return type.
        /// </summary>
        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null)
            => new() { DefaultValue = defaultValue };
    }

    public class BindableObject
    {
        private readonly Dictionary<BindableProperty, object> _values = new();

        /// <summary>
        /// A plain property here: unlike MAUI, setting it does not pass the context down to child
        /// elements.
        /// </summary>
        public object BindingContext { get; set; }

        public object GetValue(BindableProperty property) => _values.TryGetValue(property, out var value) ? value : property.DefaultValue;

        /// <summary>
        /// Stores the value without raising any property-changed notification, unlike MAUI.
        /// </summary>
        public void SetValue(BindableProperty property, object value) => _values[property] = value;
    }

    public class Element : BindableObject { }

    public class VisualElement : Element { }

    public class View : VisualElement { }

    public class ContentView : View { }

    public class Label : View
    {
        public string Text { get; set; }
    }

    public class Page : VisualElement
    {
        public string Title { get; set; }

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            Phone.Dialogs.Add(message);
            return Task.FromResult(Phone.Taps.TryDequeue(out var answer) && (bool)answer);
        }

        public Task DisplayAlert(string title, string message, string cancel)
        {
            Phone.Dialogs.Add(message);
            return Task.CompletedTask;
        }

        public Task<string> DisplayPromptAsync(string title, string message, string accept = "OK", string cancel = "Cancel", string placeholder = null, int maxLength = -1, Keyboard keyboard = default, string initialValue = "")
        {
            Phone.Dialogs.Add(message);
            return Task.FromResult(Phone.Taps.TryDequeue(out var answer) ? (string)answer : null);
        }
    }

    public class ContentPage : Page { }

    public class Application : Element, IApplication
    {
        public Application() => Current = this;

        public static Application Current { get; private set; }

        public Page MainPage { get; set; }
    }

    public class DataTemplate
    {
        public DataTemplate(Type type) => Type = type;

        internal Type Type { get; }
    }

    public class ShellContent
    {
        public DataTemplate ContentTemplate { get; set; }
    }

    public static class Routing
    {
        internal static readonly Dictionary<string, Type> Routes = new();

        public static void RegisterRoute(string route, Type type)
        {
            lock (Routes)
                Routes[route] = type;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class QueryPropertyAttribute : Attribute
    {
        public QueryPropertyAttribute(string name, string queryId)
        {
            Name = name;
            QueryId = queryId;
        }

        public string Name { get; }

        public string QueryId { get; }
    }

    // Shell navigation as MAUI does it: the flyout's current item is the root page, routes push pages created from the app's services,
    // and ".." goes back to the page below, applying its navigation query again.
    public class Shell : Page
    {
        private readonly List<(Page Page, IDictionary<string, object> Query)> _stack = new();
        // MAUI applies the query again before its animated pop, and the caller goes on when the animation is over.
        private const int PopAnimationMilliseconds = 250;
        private ShellContent _currentItem;

        public static Shell Current => Application.Current?.MainPage as Shell;

        public object FlyoutHeader { get; set; }

        public object FlyoutFooter { get; set; }

        public IList<ShellContent> Items { get; } = new List<ShellContent>();

        public ShellContent CurrentItem
        {
            get => _currentItem ?? Items.FirstOrDefault();
            set
            {
                lock (_stack)
                {
                    _currentItem = value;
                    _stack.Clear();
                }
            }
        }

        public Page CurrentPage
        {
            get
            {
                lock (_stack)
                {
                    if (_stack.Count == 0)
                        _stack.Add((CreatePage(CurrentItem.ContentTemplate.Type), null));
                    return _stack[^1].Page;
                }
            }
        }

        public Task GoToAsync(string route) => GoToAsync(route, null);

        public Task GoToAsync(string route, IDictionary<string, object> parameters)
        {
            _ = CurrentPage;
            // Only ".." and registered route names are understood here, whereas MAUI also accepts
            // absolute routes beginning with "//".
            if (route == "..")
            {
                (Page Page, IDictionary<string, object> Query) back = default;
                lock (_stack)
                    if (_stack.Count > 1)
                    {
                        _stack.RemoveAt(_stack.Count - 1);
                        back = _stack[^1];
                    }
                if (back.Query != null)
                    ApplyQuery(back.Page, back.Query);
                return Task.Delay(PopAnimationMilliseconds);
            }

            Type type;
            lock (Routing.Routes)
                if (!Routing.Routes.TryGetValue(route, out type))
                    throw new ArgumentException($"unable to figure out route for: {route}", nameof(route));

            var page = CreatePage(type);
            lock (_stack)
                _stack.Add((page, parameters));
            if (parameters != null)
                ApplyQuery(page, parameters);
            return Task.CompletedTask;
        }

        private static Page CreatePage(Type type)
            => (Page)ActivatorUtilities.GetServiceOrCreateInstance(IPlatformApplication.Current.Services, type);

        private static void ApplyQuery(Page page, IDictionary<string, object> parameters)
        {
            ApplyQuery((object)page, parameters);
            if (page.BindingContext != null)
                ApplyQuery(page.BindingContext, parameters);
        }

        private static void ApplyQuery(object target, IDictionary<string, object> parameters)
        {
            foreach (var query in target.GetType().GetCustomAttributes<QueryPropertyAttribute>(true))
            {
                if (!parameters.TryGetValue(query.QueryId, out var value))
                    continue;
                var property = target.GetType().GetProperty(query.Name);
                if (value != null && !property.PropertyType.IsInstanceOfType(value))
                    value = Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture);
                property.SetValue(target, value);
            }
        }
    }

    public class Command : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Func<object, bool> _canExecute;

        public Command(Action execute) : this(_ => execute(), null) { }

        public Command(Action execute, Func<bool> canExecute) : this(_ => execute(), _ => canExecute()) { }

        protected Command(Action<object> execute, Func<object, bool> canExecute)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute(parameter);

        public void Execute(object parameter) => _execute(parameter);

        public void ChangeCanExecute() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public class Command<T> : Command
    {
        /// <summary>
        /// A parameter that is not a T throws InvalidCastException in this stub. MAUI instead skips
        /// execute and reports CanExecute as false for such a parameter.
        /// </summary>
        public Command(Action<T> execute) : base(o => execute((T)o), null) { }

        public Command(Action<T> execute, Func<T, bool> canExecute) : base(o => execute((T)o), o => canExecute((T)o)) { }
    }

    public abstract class ImageSource
    {
        public static ImageSource FromFile(string file) => new FileImageSource { File = file };

        public static ImageSource FromStream(Func<Stream> stream) => new StreamImageSource { Stream = stream };
    }

    public class FileImageSource : ImageSource
    {
        public string File { get; set; }
    }

    public class StreamImageSource : ImageSource
    {
        public Func<Stream> Stream { get; set; }
    }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);

        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public interface IMultiValueConverter
    {
        object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);

        object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture);
    }

    public abstract class Brush
    {
        public static implicit operator Brush(Color color) => new SolidColorBrush { Color = color };
    }

    public class SolidColorBrush : Brush
    {
        public Color Color { get; set; }
    }

    // Delivers each Send to the Subscribes of the same message, sender type and argument type.
    public static class MessagingCenter
    {
        private static readonly List<(string Message, Type Sender, Type Args, object Source, Action<object, object> Callback)> _subscriptions = new();

        /// <summary>
        /// The subscriber argument is ignored, so a subscription is never dropped. MAUI keys
        /// subscriptions by a weak reference to the subscriber and removes them once it is
        /// collected.
        /// </summary>
        public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class
            => Add(message, typeof(TSender), typeof(TArgs), source, (s, a) => callback((TSender)s, (TArgs)a));

        public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class
            => Add(message, typeof(TSender), null, source, (s, _) => callback((TSender)s));

        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
            => Deliver(message, typeof(TSender), typeof(TArgs), sender, args);

        public static void Send<TSender>(TSender sender, string message) where TSender : class
            => Deliver(message, typeof(TSender), null, sender, null);

        internal static void Clear()
        {
            lock (_subscriptions)
                _subscriptions.Clear();
        }

        private static void Add(string message, Type sender, Type args, object source, Action<object, object> callback)
        {
            lock (_subscriptions)
                _subscriptions.Add((message, sender, args, source, callback));
        }

        private static void Deliver(string message, Type senderType, Type argsType, object sender, object args)
        {
            List<Action<object, object>> callbacks;
            lock (_subscriptions)
                callbacks = _subscriptions
                    .Where(s => s.Message == message && s.Sender == senderType && s.Args == argsType && (s.Source == null || s.Source == sender))
                    .Select(s => s.Callback).ToList();
            foreach (var callback in callbacks)
                callback(sender, args);
        }
    }
}

namespace Microsoft.Maui.Controls.Shapes
{
    // The app imports this namespace; nothing of it is called.
    public abstract class Shape : View { }
}

namespace Microsoft.Maui.Controls.Hosting
{
    public static class AppHostBuilderExtensions
    {
        public static MauiAppBuilder UseMauiApp<TApp>(this MauiAppBuilder builder) where TApp : class, IApplication
        {
            builder.Services.AddSingleton<IApplication, TApp>();
            return builder;
        }
    }
}
