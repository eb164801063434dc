using System;
using System.Runtime.InteropServices;

using Foundation;
using CoreFoundation;
using CoreGraphics;

namespace ZALVAVIA.PhonoWriter.Mac.Services.SpyService
{
    /// <summary>
    /// P/Invoke wrappers for the macOS accessibility API and keyboard events; these calls work only
    /// once the process is trusted for accessibility.
    /// </summary>
    public static class AXAPI
    {
        const string ApplicationServices = "/System/Library/Frameworks/ApplicationServices.framework/ApplicationServices";
        const string CoreGraphics = "/System/Library/Frameworks/CoreGraphics.framework/CoreGraphics";

        #region - Enums -

        public enum CGEventSourceStateID
        {
            PrivateState = -1,
            CombinedSessionState = 0,
            HidSystemState = 1
        }

        /// <summary>
        /// AXValue type identifiers.
        /// </summary>
        public enum AXValueTypes
        {
            /* IDs for non-opaque types */
			CGPointType = 1,
            CGSizeType = 2,
            CGRectType = 3,
            CFRangeType = 4,
            AXErrorType = 5,

            /* Illegal AXValue type IDs are mapped to this value. */
            IllegalType = 0
        }

        #endregion

        #region -  AXIsProcessTrusted and AXIsProcessTrustedWithOptions -

        [DllImport(ApplicationServices, EntryPoint = "AXAPIEnabled")]
        public extern static bool AXAPIEnabled();

        [DllImport(ApplicationServices, EntryPoint = "AXIsProcessTrusted")]
        public extern static bool AXIsProcessTrusted();

        [DllImport(ApplicationServices, EntryPoint = "AXIsProcessTrustedWithOptions")]
        public extern static bool AXIsProcessTrustedWithOptions(IntPtr options);

        /// <summary>
        /// When warn is true, the system may prompt the user to grant accessibility access; the
        /// return value reflects trust at the time of the call, not after the user answers.
        /// </summary>
        public static bool IsProcessTrustedWithOptions(bool warn = true)
        {
            // The options dictionary uses the string key "AXTrustedCheckOptionPrompt" with a
            // boolean value.
            var keys = new NSObject[] { (NSString)"AXTrustedCheckOptionPrompt" };
            var values = new NSObject[] { NSObject.FromObject(warn) };
            var dict = NSDictionary.FromObjectsAndKeys(values, keys);
            
            return AXIsProcessTrustedWithOptions(dict.Handle);
        }

        #endregion

        #region - AX attributes name -

        public class AXAttributes
        {
            public static readonly CFString AXChildren = (CFString)"AXChildren";
            public static readonly CFString AXEnabled = (CFString)"AXEnabled";
            public static readonly CFString AXEnhancedUserInterface = (CFString)"AXEnhancedUserInterface";
            public static readonly CFString AXFocused = (CFString)"AXFocused";
            public static readonly CFString AXFocusedUIElement = (CFString)"AXFocusedUIElement";
            public static readonly CFString AXFrame = (CFString)"AXFrame";
            public static readonly CFString AXHelp = (CFString)"AXHelp";
            public static readonly CFString AXIdentifier = (CFString)"AXIdentifier";
            public static readonly CFString AXRole = (CFString)"AXRole";
            public static readonly CFString AXRoleDescription = (CFString)"AXRoleDescription";
            public static readonly CFString AXSelectedText = (CFString)"AXSelectedText";
            public static readonly CFString AXSelectedTextRange = (CFString)"AXSelectedTextRange";
            public static readonly CFString AXSubrole = (CFString)"AXSubrole";
            public static readonly CFString AXTitle = (CFString)"AXTitle";
            public static readonly CFString AXValue = (CFString)"AXValue";
        }

        #endregion

        #region - AX roles name -

        public class AXRoles
        {
            public static readonly CFString AXMenuBar = (CFString)"AXMenuBar";
            public static readonly CFString AXStaticText = (CFString)"AXStaticText";
            public static readonly CFString AXTextArea = (CFString)"AXTextArea";
            public static readonly CFString AXTextField = (CFString)"AXTextField";
            public static readonly CFString AXTextView = (CFString)"AXTextView";
            public static readonly CFString AXWebArea = (CFString)"AXWebArea";
        }

        #endregion

        #region - AXUIElementCopyAttribute -

        [DllImport(ApplicationServices, EntryPoint = "AXUIElementCreateApplication")]
        public static extern IntPtr AXUIElementCreateApplication(int pid);

        [DllImport(ApplicationServices, EntryPoint = "AXUIElementCreateSystemWide")]
        public static extern IntPtr AXUIElementCreateSystemWide();

        /// <summary>
        /// The return value is the AXError code; callers here ignore it and rely on the out pointer
        /// staying IntPtr.Zero when the call fails.
        /// </summary>
        [DllImport(ApplicationServices, EntryPoint = "AXUIElementCopyAttributeValue")]
        public static extern IntPtr AXUIElementCopyAttributeValue(IntPtr element, IntPtr attribute, ref IntPtr pointer);

        [DllImport(ApplicationServices, EntryPoint = "AXUIElementCopyAttributeValues")]
        public static extern IntPtr AXUIElementCopyAttributeValues(IntPtr element, IntPtr attribute, int index, int maxValues, ref IntPtr pointer);

        [DllImport(ApplicationServices, EntryPoint = "AXUIElementCopyAttributeNames")]
        public static extern IntPtr AXUIElementCopyAttributeNames(IntPtr element, ref IntPtr pointer);

        [DllImport(ApplicationServices, EntryPoint = "AXUIElementSetAttributeValue")]
        public static extern IntPtr AXUIElementSetAttributeValue(IntPtr element, IntPtr attribute, IntPtr value);

        /// <summary>
        /// AXValueCreate and AXValueGetValue are declared once per struct type so the ref argument
        /// matches the layout that valueType names.
        /// </summary>
        [DllImport(ApplicationServices, EntryPoint = "AXValueCreate")]
        public static extern IntPtr AXValueCreate(AXValueTypes valueType, ref bool boolValue);

        [DllImport(ApplicationServices, EntryPoint = "AXValueCreate")]
        public static extern IntPtr AXValueCreate(AXValueTypes valueType, ref CGRect cgRect);

        [DllImport(ApplicationServices, EntryPoint = "AXValueCreate")]
        public static extern IntPtr AXValueCreate(AXValueTypes valueType, ref CFRange cfRange);

        [DllImport(ApplicationServices, EntryPoint = "AXValueGetValue")]
        public static extern IntPtr AXValueGetValue(IntPtr cfTypePtr, AXValueTypes valueType, ref bool boolValue);

        [DllImport(ApplicationServices, EntryPoint = "AXValueGetValue")]
        public static extern IntPtr AXValueGetValue(IntPtr cfTypePtr, AXValueTypes valueType, ref CGRect cgRect);

        [DllImport(ApplicationServices, EntryPoint = "AXValueGetValue")]
        public static extern IntPtr AXValueGetValue(IntPtr cfTypePtr, AXValueTypes valueType, ref CFRange cfRange);

        [DllImport(CoreGraphics, EntryPoint = "CFArrayGetValueAtIndex")]
        public static extern IntPtr CFArrayGetValueAtIndex(IntPtr element, int index);

        [DllImport(CoreGraphics, EntryPoint = "CGEventGetIntegerValueField")]
        public static extern long CGEventGetIntegerValueField(IntPtr eventRef, int field);

        [DllImport(CoreGraphics, EntryPoint = "CGEventSourceCreate")]
        public static extern IntPtr CGEventSourceCreate(CGEventSourceStateID stateID);

        [DllImport(CoreGraphics, EntryPoint = "CGEventCreateKeyboardEvent")]
        public static extern IntPtr CGEventCreateKeyboardEvent(IntPtr source, ushort virtualKey, bool keyDown);

        [DllImport(CoreGraphics, EntryPoint = "CGEventPost")]
        public static extern void CGEventPost(CGEventTapLocation tap, IntPtr theEvent);

        [DllImport(CoreGraphics, EntryPoint = "CGEventPostToPSN")]
        public static extern void CGEventPostToPSN(IntPtr processSerialNumber, IntPtr theEvent);

        /// <summary>
        /// stringLength is a count of UTF-16 units, not bytes.
        /// </summary>
        [DllImport(CoreGraphics, EntryPoint = "CGEventKeyboardSetUnicodeString", CharSet = CharSet.Unicode)]
        public static extern void CGEventKeyboardSetUnicodeString(IntPtr theEvent, int stringLength, string unicodeString);

        /// <summary>
        /// Any value obtained from a Copy or Create call must be released exactly once with this.
        /// </summary>
        [DllImport(CoreGraphics, EntryPoint = "CFRelease")]
        public static extern void CFRelease(IntPtr cf);

        #endregion

        #region - GetUIElement -

        /// <summary>
        /// Walks the accessibility tree of the given process and writes each element's attributes
        /// to the console.
        /// </summary>
        public static void GetUIElementsFromPID(int pid)
        {
            var application = AXUIElementCreateApplication(pid);
            GetUIElementChildren(application);
            CFRelease(application);
        }

        /// <summary>
        /// Recursive dump: for each child it prints its attribute names and the values of the known
        /// attributes, then descends into that child.
        /// </summary>
        public static void GetUIElementChildren(IntPtr parentAXUIElementRef)
        {
            var ptr = IntPtr.Zero;

            // Asks for up to 99999 children starting at index 0, so in practice all of them are
            // returned.
            AXUIElementCopyAttributeValues(parentAXUIElementRef, AXAttributes.AXChildren.Handle, 0, 99999, ref ptr);

            var children = NSArray.ArrayFromHandle<NSObject>(ptr);

            if (children != null)
            {
                var index = 0;

                foreach (var childObject in children)
                {
                    // The raw element is read by index from the same CFArray so that it can be
                    // passed as an AXUIElement handle; index must advance in step with the
                    // foreach.
                    var child = CFArrayGetValueAtIndex(ptr, index);

                    var namesPtr = IntPtr.Zero;

                    AXUIElementCopyAttributeNames(child, ref namesPtr);

                    var names = NSArray.ArrayFromHandle<NSObject>(namesPtr);

                    // An element whose attribute names cannot be read yields a null array here, and
                    // no names are written.
                    foreach (var nameObject in names ?? new NSObject[0])
                    {
                        Console.Write(Environment.NewLine + nameObject.Description);

                        switch (nameObject.Description)
                        {
                            case "AXTitle":
                            case "AXIdentifier":
                            case "AXHelp":
                            case "AXRole":
                            case "AXSubrole":
                            case "AXRoleDescription":
                            case "AXValue":
                                Console.Write(" : " + GetStringAttribute(child, nameObject.Description));
                                break;
                            case "AXEnabled":
                            case "AXFocused":
                                Console.Write(" : " + GetBoolAttribute(child, nameObject.Description));
                                break;
                            case "AXFrame":
                                Console.Write(" : " + GetFrameAttribute(child));
                                break;
                            case "AXSelectedText":
                                Console.Write(" : " + GetStringAttribute(child, nameObject.Description));
                                break;
                            case "AXSelectedTextRange":
                                Console.Write(" : " + GetRangeAttribute(child, nameObject.Description));
                                break;
                        }

                        Console.Write(Environment.NewLine);
                    }

                    // children is the parent's array, so this is true whenever the loop runs; the
                    // recursion stops only when a child has no children.
                    if (children.Length != 0)
                        GetUIElementChildren(child);

                    // The child is only read from the array, so the array's copies are released,
                    // not the child.
                    if (namesPtr != IntPtr.Zero)
                        CFRelease(namesPtr);

                    index++;
                }

                CFRelease(ptr);
            }
        }

        #endregion

        #region - GetAttribute -

        /// <summary>
        /// Returns IntPtr.Zero when the attribute is missing or cannot be read; otherwise the
        /// caller owns the returned reference.
        /// </summary>
        public static IntPtr GetAttributePtr(IntPtr axUIElementPtr, string attributeName)
        {
            var ptr = IntPtr.Zero;

            AXUIElementCopyAttributeValue(axUIElementPtr, new CFString(attributeName).Handle, ref ptr);

            return ptr;
        }

        /// <summary>
        /// Returns false when the attribute is missing or is not an NSNumber; conversion errors are
        /// swallowed.
        /// </summary>
        public static bool GetBoolAttribute(IntPtr axUIElementPtr, string attributeName)
        {
            var attribute = GetAttributePtr(axUIElementPtr, attributeName);
            var nsValue = NSValue.ValueFromPointer(attribute);

            if (nsValue == null)
                return false;

            var value = false;

            try
            {
                value = ((NSNumber)nsValue.NonretainedObjectValue).BoolValue;
            }
            catch { }

            if (attribute != IntPtr.Zero)
                CFRelease(attribute);

            return value;
        }

        /// <summary>
        /// Returns an all-zero rect when the frame cannot be read, because the value starts zeroed
        /// and AXValueGetValue leaves it unchanged on failure.
        /// </summary>
        public static CGRect GetFrameAttribute(IntPtr axUIElementPtr)
        {
            var ptr = GetAttributePtr(axUIElementPtr, (string)AXAttributes.AXFrame);
            
            var cgRect = new CGRect(0, 0, 0, 0);

            AXValueGetValue(ptr, AXValueTypes.CGRectType, ref cgRect);
            if (ptr != IntPtr.Zero)
                CFRelease(ptr);

            return cgRect;
        }

        /// <summary>
        /// Return CoreFoundation.CFRange.
        /// </summary>
        public static CFRange GetRangeAttribute(IntPtr axUIElementPtr, string attributeName)
        {
            var ptr = GetAttributePtr(axUIElementPtr, attributeName);

            var cfRange = new CFRange();

            AXValueGetValue(ptr, AXValueTypes.CFRangeType, ref cfRange);
            if (ptr != IntPtr.Zero)
                CFRelease(ptr);

            return cfRange;
        }

        /// <summary>
        /// Returns an empty string when the attribute is missing; otherwise returns the object's
        /// Description text.
        /// </summary>
        public static string GetStringAttribute(IntPtr axUIElementPtr, string attributeName)
        {
            var attribute = GetAttributePtr(axUIElementPtr, attributeName);
            var nsValue = NSValue.ValueFromPointer(attribute);

            if (nsValue == null || nsValue.NonretainedObjectValue == null)
                return string.Empty;

            var text = nsValue.NonretainedObjectValue.Description;
            CFRelease(attribute);

            return text;
        }

        #endregion

        #region - SetAttribute -

        /// <summary>
        /// NSRange is converted to CFRange, e.g. location 3 and length 5 select five characters
        /// starting at the fourth.
        /// </summary>
        public static void SetRangeAttribute(IntPtr axUIElementPtr, string attributeName, NSRange value)
        {
            var input = new CFRange(value.Location, value.Length);

            var ptr = AXValueCreate(AXValueTypes.CFRangeType, ref input);

            AXUIElementSetAttributeValue(axUIElementPtr, new CFString(attributeName).Handle, ptr);
            CFRelease(ptr);
        }

        /// <summary>
        /// Replaces the attribute with the given text; for AXSelectedText this overwrites the
        /// current selection in the target app.
        /// </summary>
        public static void SetStringAttribute(IntPtr axUIElementPtr, string attributeName, string value)
        {
            AXUIElementSetAttributeValue(axUIElementPtr, new CFString(attributeName).Handle, new CFString(value).Handle);
        }

        #endregion
    }
}
