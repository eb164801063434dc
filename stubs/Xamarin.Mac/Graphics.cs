// Stands in for Xamarin.Mac on a machine without macOS: nfloat, and the CoreGraphics,
// CoreAnimation and CoreFoundation types the project's files use.
using System;
using System.Collections.Generic;
using System.Globalization;
using CoreFoundation;
using Foundation;

namespace System
{
    public readonly struct nfloat
    {
        private readonly double _value;

        public nfloat(double value)
        {
            _value = value;
        }

        public static implicit operator nfloat(double value) => new nfloat(value);
        public static implicit operator double(nfloat value) => value._value;

        public override string ToString() => _value.ToString(CultureInfo.InvariantCulture);
    }
}

namespace CoreGraphics
{
    public class CGColor
    {
        public CGColor(nfloat red, nfloat green, nfloat blue, nfloat alpha)
        {
            Components = new double[] { red, green, blue, alpha };
        }

        public double[] Components { get; private set; }
    }

    public struct CGRect
    {
        public nfloat X, Y, Width, Height;

        public CGRect(nfloat x, nfloat y, nfloat width, nfloat height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }
    }

    public enum CGEventTapLocation
    {
        HID,
        Session,
        AnnotatedSession
    }

    public enum CGEventTapPlacement
    {
        HeadInsert,
        TailAppend
    }

    public enum CGEventTapOptions
    {
        Default,
        ListenOnly
    }

    public enum CGEventType
    {
        KeyDown = 10,
        KeyUp = 11
    }

    [Flags]
    public enum CGEventMask : ulong
    {
        KeyDown = 1 << 10,
        KeyUp = 1 << 11
    }

    public class CGEvent
    {
        public delegate IntPtr CGEventTapCallback(IntPtr tapProxyEvent, CGEventType eventType, IntPtr eventRef, IntPtr userInfo);

        /// <summary>
        /// The tap is made, and never called: no other application sends keys here.
        /// </summary>
        public static CFMachPort CreateTap(CGEventTapLocation location, CGEventTapPlacement place, CGEventTapOptions options, CGEventMask mask, CGEventTapCallback cback, IntPtr data) => new CFMachPort();

        public static void TapEnable(CFMachPort machPort)
        {
            machPort.IsEnabled = true;
        }
    }
}

namespace CoreAnimation
{
    public class CALayer : Foundation.NSObject
    {
        public CoreGraphics.CGColor BackgroundColor { get; set; }
        public nfloat CornerRadius { get; set; }
        public nfloat BorderWidth { get; set; }
    }
}

namespace CoreFoundation
{
    /// <summary>
    /// A string with a handle; no native object stands behind it here.
    /// </summary>
    public class CFString : Foundation.NSObject
    {
        private readonly string _value;

        public CFString(string value)
        {
            _value = value;
        }

        public static explicit operator CFString(string value) => new CFString(value);
        public static explicit operator string(CFString value) => value._value;

        public override string ToString() => _value;
    }

    public class CFMachPort : NSObject
    {
        internal bool IsEnabled { get; set; }

        public CFRunLoopSource CreateRunLoopSource() => new CFRunLoopSource();

        public void Invalidate()
        {
            IsEnabled = false;
        }
    }

    public class CFRunLoopSource : NSObject
    {
    }

    public class CFRunLoop
    {
        private readonly HashSet<Tuple<CFRunLoopSource, NSString>> _sources = new HashSet<Tuple<CFRunLoopSource, NSString>>();

        public static CFRunLoop Main { get; } = new CFRunLoop();

        public static NSString ModeCommon { get; } = new NSString("kCFRunLoopCommonModes");

        /// <summary>
        /// Sources are only recorded here and nothing ever runs them, unlike CoreFoundation, whose
        /// run loop services a source once it is added.
        /// </summary>
        public void AddSource(CFRunLoopSource source, NSString mode)
        {
            _sources.Add(Tuple.Create(source, mode));
        }

        public void RemoveSource(CFRunLoopSource source, NSString mode)
        {
            _sources.Remove(Tuple.Create(source, mode));
        }
    }

    public struct CFRange
    {
        public nint Location, Length;

        public CFRange(nint location, nint length)
        {
            Location = location;
            Length = length;
        }
    }
}
