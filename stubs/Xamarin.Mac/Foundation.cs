// Stands in for Xamarin.Mac on a machine without macOS: the Foundation types the project's files
// use. Objects have handles of their own; no native object stands behind them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;
using AppKit;

namespace Foundation
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public sealed class OutletAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ActionAttribute : Attribute
    {
        public ActionAttribute(string selector)
        {
            Selector = selector;
        }

        public string Selector { get; private set; }
    }

    public class NSObject : IDisposable
    {
        private static long _handles;

        public NSObject()
        {
            Handle = new IntPtr(Interlocked.Increment(ref _handles));
        }

        /// <summary>
        /// The handle given is ignored and a new counter value is taken, unlike Xamarin.Mac, which
        /// wraps the native object that handle names.
        /// </summary>
        public NSObject(IntPtr handle) : this()
        {
        }

        public IntPtr Handle { get; private set; }

        public virtual string Description => ToString();

        public virtual void AwakeFromNib()
        {
        }

        /// <summary>
        /// Runs the action on the main loop and waits for it; inline on the main thread.
        /// </summary>
        public void InvokeOnMainThread(Action action)
        {
            MainLoop.Invoke(action);
        }

        public static NSObject FromObject(object value)
        {
            switch (value)
            {
                case NSObject o: return o;
                case string s: return new NSString(s);
                case bool b: return new NSNumber(b ? 1 : 0);
                default: return new NSNumber(Convert.ToDouble(value));
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public class NSString : NSObject
    {
        private readonly string _value;

        public static readonly NSString Empty = new NSString(string.Empty);

        public NSString(string value)
        {
            _value = value ?? string.Empty;
        }

        public static explicit operator NSString(string value) => new NSString(value);
        public static implicit operator string(NSString value) => value?._value;

        public override bool Equals(object obj) => obj is NSString other && other._value == _value;
        public override int GetHashCode() => _value.GetHashCode();
        public override string ToString() => _value;
    }

    public class NSMutableString : NSString
    {
        private readonly Action<string> _set;

        internal NSMutableString(string value, Action<string> set) : base(value)
        {
            _set = set;
        }

        public void SetString(NSString value)
        {
            _set(value);
        }
    }

    public class NSValue : NSObject
    {
        public NSObject NonretainedObjectValue { get; protected set; }

        /// <summary>
        /// Null: no native value stands behind a pointer here.
        /// </summary>
        public static NSValue ValueFromPointer(IntPtr pointer) => null;
    }

    public class NSNumber : NSValue
    {
        private readonly double _value;

        public NSNumber(double value)
        {
            _value = value;
        }

        public bool BoolValue => _value != 0;

        public override string ToString() => _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public class NSArray : NSObject
    {
        /// <summary>
        /// Null: no native array stands behind a handle here.
        /// </summary>
        public static T[] ArrayFromHandle<T>(IntPtr handle) where T : NSObject => null;
    }

    public class NSDictionary : NSObject
    {
        private readonly Dictionary<NSObject, NSObject> _items = new Dictionary<NSObject, NSObject>();

        public static NSDictionary FromObjectsAndKeys(NSObject[] objects, NSObject[] keys)
        {
            NSDictionary dictionary = new NSDictionary();
            for (int i = 0; i < keys.Length; i++)
            {
                dictionary._items[keys[i]] = objects[i];
            }

            return dictionary;
        }

        public NSObject this[NSObject key] => _items.TryGetValue(key, out NSObject value) ? value : null;
        public NSObject this[NSString key] => this[(NSObject)key];
        public NSObject this[string key] => this[(NSObject)new NSString(key)];
    }

    public class NSUrl : NSObject
    {
        private readonly Uri _uri;

        public NSUrl(string url)
        {
            _uri = new Uri(url);
        }

        public static NSUrl FromFilename(string path) => new NSUrl(new Uri(System.IO.Path.GetFullPath(path)).AbsoluteUri);

        public string Path => _uri.LocalPath;
    }

    public class NSNotification : NSObject
    {
        public NSNotification(string name, NSObject obj)
        {
            Name = name;
            Object = obj;
        }

        public string Name { get; private set; }
        public NSObject Object { get; private set; }
    }

    public class NSNotificationEventArgs : EventArgs
    {
        public NSNotificationEventArgs(NSNotification notification)
        {
            Notification = notification;
        }

        public NSNotification Notification { get; private set; }
    }

    public struct NSRange
    {
        public nint Location;
        public nint Length;

        public NSRange(nint location, nint length)
        {
            Location = location;
            Length = length;
        }
    }

    public class NSAttributedString : NSObject
    {
        public NSAttributedString(string value)
        {
            Value = value;
        }

        public string Value { get; protected set; }
        public nint Length => Value.Length;
    }

    public class NSMutableAttributedString : NSAttributedString
    {
        private readonly List<Tuple<NSString, NSObject, NSRange>> _attributes = new List<Tuple<NSString, NSObject, NSRange>>();

        public NSMutableAttributedString(string value) : base(value)
        {
        }

        public void AddAttribute(NSString name, NSObject value, NSRange range)
        {
            _attributes.Add(Tuple.Create(name, value, range));
        }
    }

    /// <summary>
    /// The folder of the app's binaries: Info.plist beside them, Resources/ in it.
    /// </summary>
    public class NSBundle : NSObject
    {
        private static NSBundle _main;
        private NSDictionary _info;
        private Dictionary<string, string> _strings;

        private NSBundle(string path)
        {
            BundlePath = path;
        }

        public static NSBundle MainBundle => _main ?? (_main = new NSBundle(AppContext.BaseDirectory.TrimEnd('/')));

        public string BundlePath { get; private set; }
        public string ResourcePath => System.IO.Path.Combine(BundlePath, "Resources");

        public NSDictionary InfoDictionary => _info ?? (_info = ReadPropertyList(System.IO.Path.Combine(BundlePath, "Info.plist")));

        /// <summary>
        /// The text of the key in Base.lproj/Localizable.strings, or the key itself.
        /// </summary>
        public string GetLocalizedString(string key, string value = null, string table = null)
        {
            if (_strings == null)
            {
                string file = System.IO.Path.Combine(ResourcePath, "Base.lproj", "Localizable.strings");
                _strings = File.Exists(file)
                    ? Regex.Matches(File.ReadAllText(file), "^\\s*\"((?:[^\"\\\\]|\\\\.)*)\"\\s*=\\s*\"((?:[^\"\\\\]|\\\\.)*)\"\\s*;", RegexOptions.Multiline)
                           .ToDictionary((m) => Regex.Unescape(m.Groups[1].Value), (m) => Regex.Unescape(m.Groups[2].Value))
                    : new Dictionary<string, string>();
            }

            // The table argument is never read, so every key comes from Localizable.strings,
            // unlike Foundation, which looks in the named table.
            return _strings.TryGetValue(key, out string text) ? text : (string.IsNullOrEmpty(value) ? key : value);
        }

        public string LocalizedString(string key, string comment)
        {
            return GetLocalizedString(key);
        }

        /// <summary>
        /// Every value becomes an NSString, even integer, real or boolean entries, where Foundation
        /// gives NSNumber; nested dict and array values come out as their concatenated text.
        /// </summary>
        private static NSDictionary ReadPropertyList(string file)
        {
            List<XElement> items = XDocument.Load(file).Root.Element("dict").Elements().ToList();
            List<NSObject> keys = new List<NSObject>();
            List<NSObject> values = new List<NSObject>();

            for (int i = 0; i + 1 < items.Count; i += 2)
            {
                keys.Add(new NSString(items[i].Value));
                values.Add(new NSString(items[i + 1].Value));
            }

            return NSDictionary.FromObjectsAndKeys(values.ToArray(), keys.ToArray());
        }
    }
}
