// Stands in for Xamarin.Mac on a machine without macOS: windows, their controllers and the views
// and controls the project's files use. Controls keep their state and raise the events AppKit
// raises on a user's input (the console gives that input).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CoreAnimation;
using CoreGraphics;
using Foundation;

namespace AppKit
{
    public class NSResponder : NSObject
    {
        public NSResponder()
        {
        }

        public NSResponder(IntPtr handle) : base(handle)
        {
        }

        /// <summary>
        /// This is true by default here; AppKit's NSResponder answers false unless a subclass
        /// overrides it.
        /// </summary>
        public virtual bool AcceptsFirstResponder() => true;
        public virtual bool BecomeFirstResponder() => true;
        public virtual void KeyDown(NSEvent theEvent) { }
        public virtual void MouseDown(NSEvent theEvent) { }
    }

    public class NSView : NSResponder
    {
        private CALayer _layer;
        private NSWindow _window;

        public NSView()
        {
        }

        public NSView(IntPtr handle) : base(handle)
        {
        }

        public List<NSView> Subviews { get; } = new List<NSView>();
        public bool Hidden { get; set; }
        public string Identifier { get; set; }
        public nint Tag { get; set; }

        public CALayer Layer
        {
            get => _layer;
            set => _layer = value;
        }

        public bool WantsLayer
        {
            get => _layer != null;
            set => _layer = value ? (_layer ?? new CALayer()) : null;
        }

        public NSWindow Window
        {
            get => _window;
            internal set
            {
                _window = value;
                Subviews.ForEach((v) => v.Window = value);
            }
        }

        public void AddSubview(NSView view)
        {
            Subviews.Add(view);
            view.Window = _window;
        }

        /// <summary>
        /// This is true by default here, while AppKit's NSView answers false unless overridden.
        /// </summary>
        public virtual bool AcceptsFirstMouse(NSEvent theEvent) => true;
        public virtual bool ShouldDelayWindowOrderingForEvent(NSEvent theEvent) => false;

        /// <summary>
        /// Nothing is drawn here: the console shows a control's state when it is dumped.
        /// </summary>
        public void Display()
        {
        }
    }

    /// <summary>
    /// A control's action: its Activated event, and the storyboard's selector sent to its target
    /// (or, without one, to the window's content view controller, then its controller).
    /// </summary>
    public class NSControl : NSView
    {
        private string _value = string.Empty;

        public NSControl()
        {
        }

        public NSControl(IntPtr handle) : base(handle)
        {
        }

        public event EventHandler Activated;

        public bool Enabled { get; set; } = true;
        public NSFont Font { get; set; }
        public NSCell Cell => new NSCell(this);

        public virtual string StringValue
        {
            get => _value;
            set => _value = value ?? string.Empty;
        }

        internal string ActionSelector { get; set; }
        internal NSObject ActionTarget { get; set; }

        internal void SendAction()
        {
            Activated?.Invoke(this, EventArgs.Empty);
            Selectors.Send(ActionSelector, this, ActionTarget, Window);
        }
    }

    public class NSCell : NSObject
    {
        private readonly NSControl _control;

        internal NSCell(NSControl control)
        {
            _control = control;
        }

        public string Title
        {
            get => _control.StringValue;
            set => _control.StringValue = value;
        }
    }

    public enum NSCellStateValue
    {
        Mixed = -1,
        Off = 0,
        On = 1
    }

    public class NSButton : NSControl
    {
        public NSButton()
        {
        }

        public NSButton(IntPtr handle) : base(handle)
        {
        }

        public string Title
        {
            get => StringValue;
            set => StringValue = value;
        }

        public NSAttributedString AttributedTitle
        {
            get => new NSAttributedString(Title);
            set => Title = value.Value;
        }

        public NSCellStateValue State { get; set; }

        /// <summary>
        /// A check box: a click turns its state over.
        /// </summary>
        internal bool IsCheckBox { get; set; }
    }

    public class NSTextField : NSControl
    {
        public NSTextField()
        {
        }

        public NSTextField(IntPtr handle) : base(handle)
        {
        }

        public event EventHandler Changed;
        public event EventHandler EditingEnded;

        public bool Editable { get; set; } = true;
        public bool Bordered { get; set; } = true;
        public NSColor BackgroundColor { get; set; }

        internal void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);
        internal void OnEditingEnded() => EditingEnded?.Invoke(this, EventArgs.Empty);
    }

    public class NSComboBox : NSTextField
    {
        private readonly List<NSObject> _items = new List<NSObject>();

        public NSComboBox()
        {
        }

        public NSComboBox(IntPtr handle) : base(handle)
        {
        }

        public event EventHandler SelectionChanged;

        public nint SelectedIndex { get; private set; } = -1;
        internal IEnumerable<string> Items => _items.Select((i) => i.ToString());

        public void Add(NSObject item) => _items.Add(item);

        public void SelectItem(nint index)
        {
            SelectedIndex = index >= 0 && index < _items.Count ? index : -1;
            if (SelectedIndex >= 0)
            {
                StringValue = _items[(int)index].ToString();
            }
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public class NSText : NSView
    {
        private string _value = string.Empty;

        public NSText()
        {
        }

        public NSText(IntPtr handle) : base(handle)
        {
        }

        public event EventHandler TextDidBeginEditing;
        public event EventHandler TextDidChange;
        public event EventHandler TextDidEndEditing;

        public NSRange SelectedRange { get; set; }

        public string Value
        {
            get => _value;
            set
            {
                _value = value ?? string.Empty;
                SelectedRange = new NSRange(_value.Length, 0);
            }
        }

        public string String
        {
            get => Value;
            set => Value = value;
        }

        public void Replace(NSRange range, string text)
        {
            _value = _value.Remove((int)range.Location, (int)range.Length).Insert((int)range.Location, text);
            SelectedRange = new NSRange(range.Location + text.Length, 0);
        }

        internal void OnTextDidBeginEditing() => TextDidBeginEditing?.Invoke(this, EventArgs.Empty);
        internal void OnTextDidChange() => TextDidChange?.Invoke(this, EventArgs.Empty);
        internal void OnTextDidEndEditing() => TextDidEndEditing?.Invoke(this, EventArgs.Empty);
    }

    public class NSTextStorage : NSMutableAttributedString
    {
        private readonly NSText _text;

        internal NSTextStorage(NSText text) : base(text.Value)
        {
            _text = text;
        }

        public NSMutableString MutableString => new NSMutableString(_text.Value, (value) => _text.Value = value);
    }

    public class NSTextView : NSText
    {
        public NSTextView()
        {
        }

        public NSTextView(IntPtr handle) : base(handle)
        {
        }

        public NSTextStorage TextStorage => new NSTextStorage(this);
    }

    public class NSImage : NSObject
    {
        public NSImage(string fileName)
        {
            FileName = fileName;
        }

        internal string FileName { get; private set; }

        /// <summary>
        /// The image file of that name in the bundle's resources; null when there is none.
        /// </summary>
        public static NSImage ImageNamed(string name)
        {
            // No extension is tried, so the name must include it; AppKit's ImageNamed also finds
            // an image by its name without the extension.
            string file = Path.Combine(NSBundle.MainBundle.ResourcePath, name);
            return File.Exists(file) ? new NSImage(file) : null;
        }
    }

    public class NSImageView : NSControl
    {
        public NSImageView()
        {
        }

        public NSImageView(IntPtr handle) : base(handle)
        {
        }

        public NSImage Image { get; set; }
    }

    public class NSProgressIndicator : NSView
    {
        public NSProgressIndicator()
        {
        }

        public NSProgressIndicator(IntPtr handle) : base(handle)
        {
        }

        public double DoubleValue { get; set; }
        internal bool Animating { get; private set; }

        public void StartAnimation(NSObject sender) => Animating = true;
        public void StopAnimation(NSObject sender) => Animating = false;
    }

    public class NSTableColumn : NSObject
    {
        public string Identifier { get; set; }
        public string Title { get; set; }
        public bool Editable { get; set; } = true;
        public bool Hidden { get; set; }
    }

    public class NSTableViewDataSource : NSObject
    {
        public virtual nint GetRowCount(NSTableView tableView) => 0;
        public virtual NSObject GetObjectValue(NSTableView tableView, NSTableColumn tableColumn, nint row) => null;
    }

    public class NSTableViewDelegate : NSObject
    {
        public virtual NSView GetViewForItem(NSTableView tableView, NSTableColumn tableColumn, nint row) => null;
        public virtual void SelectionDidChange(NSNotification notification) { }
    }

    public class NSTableView : NSControl
    {
        private readonly List<NSTableColumn> _columns = new List<NSTableColumn>();

        public NSTableView()
        {
        }

        public NSTableView(IntPtr handle) : base(handle)
        {
        }

        public event EventHandler SelectionDidChange;

        public NSTableViewDataSource DataSource { get; set; }
        public NSTableViewDelegate Delegate { get; set; }
        public bool UsesAlternatingRowBackgroundColors { get; set; }
        public bool AllowsEmptySelection { get; set; } = true;
        public nint SelectedRow { get; private set; } = -1;
        public nint SelectedRowCount => SelectedRow < 0 ? 0 : 1;
        public nint RowCount => DataSource?.GetRowCount(this) ?? 0;

        public NSTableColumn[] TableColumns() => _columns.ToArray();
        public void AddColumn(NSTableColumn column) => _columns.Add(column);

        /// <summary>
        /// No view is kept for reuse here: the delegate makes a new one.
        /// </summary>
        public NSView MakeView(string identifier, NSObject owner) => null;

        /// <summary>
        /// A selection past the rows goes; with AllowsEmptySelection off, a row stays selected.
        /// </summary>
        public void ReloadData()
        {
            nint rows = RowCount;
            if (SelectedRow >= rows)
            {
                SelectRow(AllowsEmptySelection ? -1 : rows - 1, false);
            }
            else if (SelectedRow < 0 && !AllowsEmptySelection && rows > 0)
            {
                SelectRow(0, false);
            }
        }

        /// <summary>
        /// Tells the delegate when the selection changes.
        /// </summary>
        public void SelectRow(nint row, bool byExtendingSelection)
        {
            // byExtendingSelection is ignored and at most one row is ever selected; AppKit can add
            // the row to a selection of several.
            if (row == SelectedRow)
            {
                return;
            }

            SelectedRow = row;
            Delegate?.SelectionDidChange(new NSNotification("NSTableViewSelectionDidChangeNotification", this));
            SelectionDidChange?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// What a row shows in a column: the delegate's view, else the data source's value.
        /// </summary>
        internal string CellText(NSTableColumn column, nint row)
        {
            NSView view = Delegate?.GetViewForItem(this, column, row);
            switch (view)
            {
                case NSImageView image: return image.Image?.FileName ?? string.Empty;
                case NSControl control: return control.StringValue;
                default: return DataSource?.GetObjectValue(this, column, row)?.ToString() ?? string.Empty;
            }
        }
    }

    public class NSToolbar : NSObject
    {
        public List<NSToolbarItem> Items { get; } = new List<NSToolbarItem>();
    }

    /// <summary>
    /// With Autovalidates, AppKit enables an item whose target implements its action when the
    /// window updates, whatever Enabled was set to; the console updates before each command.
    /// </summary>
    public class NSToolbarItem : NSObject
    {
        public event EventHandler Activated;

        public NSImage Image { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Autovalidates { get; set; } = true;

        internal string ActionSelector { get; set; }
        internal NSObject ActionTarget { get; set; }
        internal NSWindow Window { get; set; }

        internal void Validate()
        {
            // Nothing here ever turns an item off; AppKit's validation disables an item whose
            // action finds no receiver.
            if (Autovalidates && Selectors.Find(ActionSelector, ActionTarget, Window, out _) != null)
            {
                Enabled = true;
            }
        }

        internal void SendAction()
        {
            Activated?.Invoke(this, EventArgs.Empty);
            Selectors.Send(ActionSelector, this, ActionTarget, Window);
        }
    }

    public class NSFont : NSObject
    {
        private static readonly string[] _families = { "Helvetica", "Helvetica Neue", "Arial", "Avenir", "Courier", "Courier New", "Geneva", "Georgia", "Lucida Grande", "Menlo", "Monaco", "Times", "Times New Roman", "Verdana" };

        private NSFont(string name, nfloat size)
        {
            FontName = name;
            PointSize = size;
        }

        public string FontName { get; private set; }
        public nfloat PointSize { get; private set; }

        /// <summary>
        /// Null for a font this computer doesn't have.
        /// </summary>
        public static NSFont FromFontName(string fontName, nfloat fontSize)
        {
            // Only the names in _families are known, matched without regard to case; AppKit looks
            // among the installed fonts, PostScript names included.
            string family = _families.FirstOrDefault((f) => string.Equals(f, fontName, StringComparison.OrdinalIgnoreCase));
            return family == null ? null : new NSFont(family, fontSize);
        }

        /// <summary>
        /// The name is fixed here, whereas AppKit's system font depends on the macOS version.
        /// </summary>
        public static NSFont SystemFontOfSize(nfloat fontSize) => new NSFont("Lucida Grande", fontSize);
        public static NSFont UserFontOfSize(nfloat fontSize) => new NSFont("Helvetica", fontSize);
    }

    public class NSColor : NSObject
    {
        private readonly double _red, _green, _blue, _alpha;

        private NSColor(double red, double green, double blue, double alpha)
        {
            _red = red;
            _green = green;
            _blue = blue;
            _alpha = alpha;
        }

        public static NSColor White => new NSColor(1, 1, 1, 1);
        public static NSColor Clear => new NSColor(0, 0, 0, 0);

        public static NSColor FromRgb(nfloat red, nfloat green, nfloat blue) => new NSColor(red, green, blue, 1);

        public CGColor CGColor => new CGColor(_red, _green, _blue, _alpha);
    }

    public enum NSTextAlignment
    {
        Left,
        Right,
        Center,
        Justified,
        Natural
    }

    public class NSMutableParagraphStyle : NSObject
    {
        public NSTextAlignment Alignment { get; set; }
    }

    public static class NSStringAttributeKey
    {
        public static readonly NSString Font = new NSString("NSFont");
        public static readonly NSString ForegroundColor = new NSString("NSColor");
        public static readonly NSString ParagraphStyle = new NSString("NSParagraphStyle");
    }

    [Flags]
    public enum NSWindowStyle : ulong
    {
        Borderless = 0,
        Titled = 1,
        Closable = 2,
        Miniaturizable = 4,
        Resizable = 8
    }

    public enum NSWindowLevel : long
    {
        Normal = 0,
        Floating = 3,
        ModalPanel = 8,
        PopUpMenu = 101
    }

    /// <summary>
    /// Named by the storyboard identifier of its controller; showing, ordering out and closing it
    /// are printed.
    /// </summary>
    public class NSWindow : NSResponder
    {
        internal static List<NSWindow> All { get; } = new List<NSWindow>();

        private NSViewController _contentViewController;

        internal NSWindow(string name)
        {
            Name = name;
            All.Add(this);
        }

        public event EventHandler WillClose;

        public string Title { get; set; } = string.Empty;
        public NSWindowLevel Level { get; set; }
        public NSWindowStyle StyleMask { get; set; }
        public NSColor BackgroundColor { get; set; }
        public bool IsVisible { get; private set; }
        public NSToolbar Toolbar { get; set; }
        public NSWindowController WindowController { get; internal set; }

        public NSViewController ContentViewController
        {
            get => _contentViewController;
            set
            {
                _contentViewController = value;
                if (value?.View != null)
                {
                    value.View.Window = this;
                }
            }
        }

        internal string Name { get; private set; }

        /// <summary>
        /// The controls the console names: outlets, then controls that only have an action.
        /// </summary>
        internal List<KeyValuePair<string, NSObject>> Controls { get; } = new List<KeyValuePair<string, NSObject>>();

        public void MakeKeyAndOrderFront(NSObject sender)
        {
            if (!IsVisible)
            {
                IsVisible = true;
                Print("shown");
            }
        }

        public void OrderOut(NSObject sender)
        {
            if (IsVisible)
            {
                IsVisible = false;
                Print("ordered out");
            }
        }

        public void PerformClose(NSObject sender) => Close();

        public void Close()
        {
            WillClose?.Invoke(this, EventArgs.Empty);
            if (IsVisible)
            {
                IsVisible = false;
                Print("closed");
            }
        }

        private void Print(string what)
        {
            Console.WriteLine("[window] {0} {1} \"{2}\"", what, Name, Title);
        }
    }

    public class NSWindowController : NSResponder
    {
        public NSWindowController()
        {
        }

        public NSWindowController(IntPtr handle) : base(handle)
        {
        }

        public NSWindow Window { get; internal set; }

        public NSViewController ContentViewController => Window?.ContentViewController;

        public virtual void WindowDidLoad()
        {
        }

        public void ShowWindow(NSObject sender) => Window.MakeKeyAndOrderFront(sender);

        public void Close() => Window.Close();
    }

    public class NSViewController : NSResponder
    {
        public NSViewController()
        {
        }

        public NSViewController(IntPtr handle) : base(handle)
        {
        }

        public NSView View { get; set; }

        public virtual void ViewDidLoad()
        {
        }
    }

    /// <summary>
    /// Sends a selector to the method that declares it with [Action].
    /// </summary>
    internal static class Selectors
    {
        /// <summary>
        /// The method for the selector on the target, else on the window's content view
        /// controller, else on the window's controller.
        /// </summary>
        internal static MethodInfo Find(string selector, NSObject target, NSWindow window, out NSObject receiver)
        {
            receiver = null;
            // A set target that lacks the method falls back to the controllers here. AppKit sends
            // only to a set target, and it searches the responder chain up to the application only
            // when there is no target.
            foreach (NSObject candidate in new[] { target, window?.ContentViewController, window?.WindowController })
            {
                MethodInfo method = candidate == null || selector == null ? null : Method(candidate.GetType(), selector);
                if (method != null)
                {
                    receiver = candidate;
                    return method;
                }
            }

            return null;
        }

        internal static void Send(string selector, NSObject sender, NSObject target, NSWindow window)
        {
            MethodInfo method = Find(selector, target, window, out NSObject receiver);
            method?.Invoke(receiver, method.GetParameters().Length == 0 ? null : new object[] { sender });
        }

        private static MethodInfo Method(Type type, string selector)
        {
            for (; type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                                        .FirstOrDefault((m) => m.GetCustomAttribute<ActionAttribute>()?.Selector == selector);
                if (method != null)
                {
                    return method;
                }
            }

            return null;
        }
    }
}
