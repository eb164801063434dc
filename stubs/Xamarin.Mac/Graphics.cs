// Stands in for Xamarin.Mac on a machine without macOS: nfloat, and the CoreGraphics,
// CoreAnimation and CoreFoundation types the project's files use.
using System;
using System.Globalization;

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
