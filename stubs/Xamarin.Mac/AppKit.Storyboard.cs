// Stands in for Xamarin.Mac on a machine without macOS: NSStoryboard reads the project's
// storyboard (Xcode's XML) and builds its scenes: controllers of the classes registered under
// their customClass names, windows with their toolbars, views, outlets and actions.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Foundation;

namespace AppKit
{
    public class NSStoryboard : NSObject
    {
        private static Dictionary<string, Type> _registered;

        private readonly XDocument _document;
        private readonly Dictionary<string, XElement> _elements;

        private NSStoryboard(string file)
        {
            _document = XDocument.Load(file);
            _elements = _document.Descendants().Where((e) => e.Attribute("id") != null)
                                 .GroupBy((e) => (string)e.Attribute("id"))
                                 .ToDictionary((g) => g.Key, (g) => g.First());
        }

        public static NSStoryboard FromName(string name, NSBundle storyboardBundleOrNil)
        {
            return new NSStoryboard(Path.Combine((storyboardBundleOrNil ?? NSBundle.MainBundle).ResourcePath, name + ".storyboard"));
        }

        public NSObject InstantiateControllerWithIdentifier(string identifier)
        {
            XElement element = _document.Descendants().FirstOrDefault((e) => (string)e.Attribute("storyboardIdentifier") == identifier);
            if (element == null)
            {
                throw new ArgumentException("Storyboard doesn't contain a controller with identifier '" + identifier + "'");
            }

            Scene scene = new Scene(this, identifier);
            NSObject controller = scene.Build(element);
            scene.Connect();
            scene.Load();

            return controller;
        }

        /// <summary>
        /// The application scene: its delegate, and the actions of its main menu.
        /// </summary>
        internal void LoadApplication(NSApplication application)
        {
            XElement scene = _document.Descendants("application").First();
            foreach (XElement action in scene.Descendants("menuItem").SelectMany((i) => i.Elements("connections").Elements("action")))
            {
                application.MenuItems.Add(Tuple.Create((string)action.Attribute("selector"), (string)action.Attribute("target")));
            }

            string id = (string)scene.Element("connections").Elements("outlet").First((o) => (string)o.Attribute("property") == "delegate").Attribute("destination");
            application.DelegateId = id;
            application.Delegate = (NSApplicationDelegate)Create(_elements[id], typeof(NSApplicationDelegate));
        }

        /// <summary>
        /// An object of the class registered under the element's customClass, else of the AppKit
        /// class, made as a nib makes it.
        /// </summary>
        private static NSObject Create(XElement element, Type fallback)
        {
            if (_registered == null)
            {
                _registered = AppDomain.CurrentDomain.GetAssemblies()
                                       .SelectMany((a) => a.GetTypes())
                                       .Where((t) => t.GetCustomAttribute<RegisterAttribute>() != null)
                                       .GroupBy((t) => t.GetCustomAttribute<RegisterAttribute>().Name)
                                       .ToDictionary((g) => g.Key, (g) => g.First());
            }

            string name = (string)element.Attribute("customClass");
            Type type = name != null && _registered.TryGetValue(name, out Type registered) ? registered : fallback;
            ConstructorInfo constructor = type.GetConstructor(new[] { typeof(IntPtr) });

            // The handle passed is always IntPtr.Zero here; Xamarin.Mac passes the handle of the
            // native object that the nib loading made.
            return (NSObject)(constructor != null ? constructor.Invoke(new object[] { IntPtr.Zero }) : Activator.CreateInstance(type, true));
        }

        private class Scene
        {
            private static readonly string[] _views = { "view", "customView", "scrollView", "clipView", "textField", "secureTextField", "button", "textView", "tableView", "comboBox", "imageView", "progressIndicator" };

            private readonly NSStoryboard _storyboard;
            private readonly string _name;
            private readonly List<KeyValuePair<XElement, NSObject>> _built = new List<KeyValuePair<XElement, NSObject>>();
            private NSWindow _window;

            public Scene(NSStoryboard storyboard, string name)
            {
                _storyboard = storyboard;
                _name = name;
            }

            public NSObject Build(XElement element)
            {
                NSObject built;
                switch (element.Name.LocalName)
                {
                    case "windowController":
                        NSWindowController controller = (NSWindowController)Create(element, typeof(NSWindowController));
                        XElement window = element.Element("window");
                        _window = new NSWindow(_name) { Title = (string)window.Attribute("title") ?? string.Empty, WindowController = controller };
                        controller.Window = _window;
                        BuildToolbar(window.Element("toolbar"));
                        built = controller;
                        break;
                    case "viewController":
                        NSViewController viewController = (NSViewController)Create(element, typeof(NSViewController));
                        viewController.View = BuildView(element.Element("view"));
                        built = viewController;
                        break;
                    default:
                        return BuildView(element);
                }

                _built.Add(new KeyValuePair<XElement, NSObject>(element, built));
                return built;
            }

            /// <summary>
            /// Sets the outlets, joins the actions and the window to its content view controller.
            /// </summary>
            public void Connect()
            {
                for (int i = 0; i < _built.Count; i++)
                {
                    NSObject source = _built[i].Value;
                    foreach (XElement connection in _built[i].Key.Elements("connections").Elements())
                    {
                        NSObject destination = Find((string)connection.Attribute("destination"));
                        switch (connection.Name.LocalName)
                        {
                            case "outlet":
                                string property = (string)connection.Attribute("property");
                                PropertyInfo info = source.GetType().GetProperty(property, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                                // An outlet with no matching property is skipped without a word
                                // here; AppKit's nib loading raises an exception for an outlet key
                                // it can't set.
                                info?.SetValue(source, destination);
                                if (_window != null && (source is NSWindowController || source is NSViewController))
                                {
                                    _window.Controls.Add(new KeyValuePair<string, NSObject>(property, destination));
                                }
                                break;
                            case "action":
                                SetAction(source, (string)connection.Attribute("selector"), Find((string)connection.Attribute("target")));
                                break;
                            case "segue":
                                // Only the window's content relationship is followed; any other
                                // segue, which AppKit would perform, is ignored here.
                                if ((string)connection.Attribute("relationship") == "window.shadowedContentViewController")
                                {
                                    _window.ContentViewController = (NSViewController)Build(_storyboard._elements[(string)connection.Attribute("destination")]);
                                }
                                break;
                        }
                    }
                }

                foreach (NSObject control in _built.Select((b) => b.Value).Where((c) => _window != null && !_window.Controls.Any((k) => k.Value == c)))
                {
                    string selector = (control as NSControl)?.ActionSelector ?? (control as NSToolbarItem)?.ActionSelector;
                    if (selector != null)
                    {
                        _window.Controls.Add(new KeyValuePair<string, NSObject>(selector.TrimEnd(':'), control));
                    }
                }
            }

            /// <summary>
            /// AwakeFromNib on every object, then ViewDidLoad and WindowDidLoad.
            /// </summary>
            public void Load()
            {
                List<NSObject> objects = _built.Select((b) => b.Value).ToList();
                objects.ForEach((o) => o.AwakeFromNib());
                objects.OfType<NSViewController>().ToList().ForEach((c) => c.ViewDidLoad());
                objects.OfType<NSWindowController>().ToList().ForEach((c) => c.WindowDidLoad());
            }

            private NSObject Find(string id)
            {
                return id == null ? null : _built.FirstOrDefault((b) => (string)b.Key.Attribute("id") == id).Value;
            }

            private void SetAction(NSObject source, string selector, NSObject target)
            {
                if (source is NSControl control)
                {
                    control.ActionSelector = selector;
                    control.ActionTarget = target;
                }
                else if (source is NSToolbarItem item)
                {
                    item.ActionSelector = selector;
                    item.ActionTarget = target;
                }
            }

            private void BuildToolbar(XElement toolbar)
            {
                if (toolbar == null)
                {
                    return;
                }

                _window.Toolbar = new NSToolbar();
                foreach (XElement element in toolbar.Descendants("toolbarItem").Where((t) => t.Attribute("id") != null))
                {
                    string image = (string)element.Attribute("image");
                    NSToolbarItem item = new NSToolbarItem
                    {
                        Image = image == null ? null : NSImage.ImageNamed(image) ?? NSImage.ImageNamed(image + ".png"),
                        Window = _window
                    };
                    _window.Toolbar.Items.Add(item);
                    _built.Add(new KeyValuePair<XElement, NSObject>(element, item));
                }
            }

            private NSView BuildView(XElement element)
            {
                NSView view = (NSView)Create(element, ViewType(element.Name.LocalName));
                XElement cell = element.Elements().FirstOrDefault((c) => (string)c.Attribute("key") == "cell");
                string title = (string)cell?.Attribute("title") ?? string.Empty;

                view.Hidden = (string)element.Attribute("hidden") == "YES";
                view.Identifier = (string)element.Attribute("identifier");
                switch (view)
                {
                    case NSButton button:
                        button.Title = title;
                        button.IsCheckBox = (string)cell?.Attribute("type") == "check";
                        button.State = (string)cell?.Attribute("state") == "on" ? NSCellStateValue.On : NSCellStateValue.Off;
                        button.Enabled = (string)cell?.Attribute("enabled") != "NO";
                        break;
                    case NSComboBox comboBox:
                        cell?.Descendants("string").ToList().ForEach((s) => comboBox.Add(new NSString(s.Value)));
                        break;
                    case NSTextField field:
                        field.StringValue = title;
                        break;
                    case NSTableView table:
                        foreach (XElement column in element.Elements("tableColumns").Elements("tableColumn"))
                        {
                            table.AddColumn(new NSTableColumn
                            {
                                Identifier = (string)column.Attribute("identifier"),
                                Title = (string)column.Element("tableHeaderCell")?.Attribute("title") ?? string.Empty,
                                Editable = (string)column.Attribute("editable") != "NO",
                                Hidden = (string)column.Attribute("hidden") == "YES"
                            });
                        }
                        break;
                }

                foreach (XElement child in element.Elements().SelectMany((c) => c.Name.LocalName == "subviews" ? c.Elements() : new[] { c }))
                {
                    // Element kinds outside _views are left out, along with everything under them;
                    // AppKit builds every view in the scene.
                    if (_views.Contains(child.Name.LocalName))
                    {
                        view.AddSubview(BuildView(child));
                    }
                }

                _built.Add(new KeyValuePair<XElement, NSObject>(element, view));
                return view;
            }

            private static Type ViewType(string element)
            {
                switch (element)
                {
                    case "textField":
                    // A secure field becomes a plain NSTextField here, where AppKit makes an
                    // NSSecureTextField.
                    case "secureTextField": return typeof(NSTextField);
                    case "button": return typeof(NSButton);
                    case "textView": return typeof(NSTextView);
                    case "tableView": return typeof(NSTableView);
                    case "comboBox": return typeof(NSComboBox);
                    case "imageView": return typeof(NSImageView);
                    case "progressIndicator": return typeof(NSProgressIndicator);
                    default: return typeof(NSView);
                }
            }
        }
    }
}
