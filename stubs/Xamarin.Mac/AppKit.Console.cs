// Stands in for Xamarin.Mac on a machine without macOS: the console is the screen and the user's
// hands (../shared/CONSOLE.md). Commands are read from standard input in a thread of their own
// and carried out in order on the main loop; the end of input terminates the application.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Foundation;

namespace AppKit
{
    internal static class ConsoleCommands
    {
        /// <summary>
        /// The characters of the macOS virtual key codes 0 to 50 (US layout).
        /// </summary>
        private const string KEYS = "asdfhgzxcv§bqweryt123465=97-8]ou[ip\rlj'k;\\,/nm.\t `";

        internal static void Start()
        {
            Thread reader = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                {
                    string command = line.TrimEnd('\r');
                    if (command.StartsWith("sleep ", StringComparison.Ordinal) && int.TryParse(command.Substring(6), out int milliseconds))
                    {
                        Thread.Sleep(milliseconds);
                    }
                    else if (command.Trim().Length > 0)
                    {
                        MainLoop.Post(() => Run(command));
                    }
                }

                MainLoop.Post(() => NSApplication.SharedApplication.Terminate(null));
            });
            reader.IsBackground = true;
            reader.Start();
        }

        private static void Run(string line)
        {
            // The windows update, as after each event: toolbar items validate.
            NSWindow.All.Where((w) => w.IsVisible && w.Toolbar != null).SelectMany((w) => w.Toolbar.Items).ToList().ForEach((i) => i.Validate());

            string[] words = line.Split(' ');
            string Rest(int skip) => string.Join(" ", words.Skip(skip));
            NSWindow window = null;
            NSObject control = null;

            if (words.Length > 1 && new[] { "dump", "set", "type", "key", "click", "edit", "close" }.Contains(words[0]) && (window = Window(words[1])) == null)
            {
                return;
            }

            if (words.Length > 2 && new[] { "set", "type", "click", "edit" }.Contains(words[0]) && (control = Control(window, words[2])) == null)
            {
                return;
            }

            switch (words[0])
            {
                case "windows":
                    foreach (NSWindow shown in NSWindow.All.Where((w) => w.IsVisible))
                    {
                        Console.WriteLine("{0} \"{1}\"{2}", shown.Name, shown.Title, NSApplication.SharedApplication.ModalWindow == shown ? " modal" : string.Empty);
                    }
                    break;
                case "dump":
                    window.Controls.ForEach((c) => Console.WriteLine(Describe(c.Key, c.Value)));
                    break;
                case "set":
                    Set(words[2], control, Rest(3));
                    break;
                case "type":
                    Type(window, words[2], control, Rest(3));
                    break;
                case "key":
                    NSEvent e = NSEvent.Dispatch(new NSEvent(NSEventType.KeyDown, ushort.Parse(words[2]), window));
                    if (e != null)
                    {
                        window.KeyDown(e);
                    }
                    // Only the local monitors see the key up; AppKit also sends it to the window.
                    NSEvent.Dispatch(new NSEvent(NSEventType.KeyUp, ushort.Parse(words[2]), window));
                    break;
                case "click":
                    Click(words[2], control, words.Length > 3 ? int.Parse(words[3]) : -1);
                    break;
                case "edit":
                    Edit(control as NSTableView, int.Parse(words[3]), words[4], Rest(5));
                    break;
                case "menu":
                    Menu(words[1]);
                    break;
                case "alert":
                    if (NSAlert.Current == null || !NSAlert.Current.Answer(int.Parse(words[1])))
                    {
                        Console.WriteLine("[console] no alert has a button {0}", words[1]);
                    }
                    break;
                case "open":
                    if (NSOpenPanel.Current == null)
                    {
                        Console.WriteLine("[console] no open panel");
                    }
                    NSOpenPanel.Current?.Answer(Rest(1));
                    break;
                case "close":
                    window.PerformClose(null);
                    break;
                case "quit":
                    NSApplication.SharedApplication.Terminate(null);
                    break;
                default:
                    Console.WriteLine("[console] unknown command: {0}", line);
                    break;
            }
        }

        private static NSWindow Window(string name)
        {
            NSWindow window = NSWindow.All.LastOrDefault((w) => w.Name == name);
            if (window == null)
            {
                Console.WriteLine("[console] unknown window {0}", name);
            }

            return window;
        }

        private static NSObject Control(NSWindow window, string name)
        {
            NSObject control = window.Controls.FirstOrDefault((c) => c.Key == name).Value;
            if (control == null)
            {
                Console.WriteLine("[console] unknown control {0} in {1}", name, window.Name);
            }

            return control;
        }

        private static void Set(string name, NSObject control, string text)
        {
            switch (control)
            {
                case NSTextField field:
                    field.StringValue = text;
                    field.OnChanged();
                    field.OnEditingEnded();
                    break;
                case NSText view:
                    view.OnTextDidBeginEditing();
                    view.Value = text;
                    view.OnTextDidChange();
                    view.OnTextDidEndEditing();
                    break;
                default:
                    Console.WriteLine("[console] {0} takes no text", name);
                    break;
            }
        }

        /// <summary>
        /// Each character is a key down for the local monitors, then, unless one swallowed it,
        /// is inserted at the insertion point.
        /// </summary>
        private static void Type(NSWindow window, string name, NSObject control, string text)
        {
            if (!(control is NSText) && !(control is NSTextField))
            {
                Console.WriteLine("[console] {0} takes no text", name);
                return;
            }

            foreach (char c in text)
            {
                int code = KEYS.IndexOf(char.ToLowerInvariant(c));
                // Unlike real typing, no key up follows, and a character off the US keys gets key
                // code 65535.
                if (NSEvent.Dispatch(new NSEvent(NSEventType.KeyDown, code < 0 ? ushort.MaxValue : (ushort)code, window)) == null)
                {
                    continue;
                }

                if (control is NSText view)
                {
                    view.Replace(view.SelectedRange, c.ToString());
                    view.OnTextDidChange();
                }
                else if (control is NSTextField field)
                {
                    field.StringValue += c;
                    field.OnChanged();
                }
            }
        }

        private static void Click(string name, NSObject control, int row)
        {
            if ((control is NSControl c && !c.Enabled) || (control is NSToolbarItem i && !i.Enabled))
            {
                Console.WriteLine("[console] {0} is disabled", name);
                return;
            }

            switch (control)
            {
                case NSToolbarItem item:
                    item.SendAction();
                    return;
                case NSButton button when button.IsCheckBox:
                    button.State = button.State == NSCellStateValue.On ? NSCellStateValue.Off : NSCellStateValue.On;
                    break;
                case NSTableView table when row >= 0:
                    table.SelectRow(row, false);
                    break;
                case NSComboBox comboBox when row >= 0:
                    comboBox.SelectItem(row);
                    break;
            }

            (control as NSControl)?.SendAction();
        }

        private static void Edit(NSTableView table, int row, string column, string text)
        {
            NSTableColumn tableColumn = table?.TableColumns().FirstOrDefault((c) => c.Identifier == column);
            if (tableColumn == null || !(table.Delegate?.GetViewForItem(table, tableColumn, row) is NSTextField field))
            {
                Console.WriteLine("[console] no editable cell {0} in row {1}", column, row);
                return;
            }

            field.StringValue = text;
            field.OnChanged();
            field.OnEditingEnded();
        }

        /// <summary>
        /// The main menu's item sends its action to the application's delegate, else to the
        /// application.
        /// </summary>
        private static void Menu(string selector)
        {
            NSApplication application = NSApplication.SharedApplication;
            if (!application.MenuItems.Any((i) => i.Item1 == selector))
            {
                Console.WriteLine("[console] no menu item sends {0}", selector);
                return;
            }

            // AppKit walks the key window's responders first and tries the application before its
            // delegate; here only the delegate, then the application, is tried.
            NSObject receiver = Selectors.Find(selector, application.Delegate, null, out _) != null ? application.Delegate : application;
            Selectors.Send(selector, application, receiver, null);
        }

        private static string Describe(string name, NSObject control)
        {
            List<string> parts = new List<string> { name, control?.GetType().Name ?? "(none)" };
            List<string> rows = new List<string>();

            switch (control)
            {
                case NSButton button:
                    parts.Add(Quote(button.Title));
                    if (button.IsCheckBox)
                    {
                        parts.Add(button.State == NSCellStateValue.On ? "on" : "off");
                    }
                    break;
                case NSComboBox comboBox:
                    parts.Add(Quote(comboBox.StringValue));
                    parts.Add("items=[" + string.Join(", ", comboBox.Items) + "] selected=" + comboBox.SelectedIndex);
                    break;
                case NSTableView table:
                    parts.Add("rows=" + table.RowCount + " selected=" + table.SelectedRow);
                    NSTableColumn[] columns = table.TableColumns().Where((c) => !c.Hidden).ToArray();
                    for (int row = 0; row < table.RowCount; row++)
                    {
                        rows.Add("  [" + row + "] " + string.Join(" | ", columns.Select((c) => c.Identifier + "=" + table.CellText(c, row))));
                    }
                    break;
                case NSImageView image:
                    parts.Add("image=" + (image.Image?.FileName ?? "none"));
                    break;
                case NSControl field:
                    parts.Add(Quote(field.StringValue));
                    break;
                case NSText text:
                    parts.Add(Quote(text.Value));
                    break;
                case NSProgressIndicator progress:
                    parts.Add("value=" + progress.DoubleValue + (progress.Animating ? " animating" : string.Empty));
                    break;
                case NSToolbarItem item:
                    parts.Add("image=" + (item.Image == null ? "none" : Path.GetFileName(item.Image.FileName)));
                    break;
            }

            if ((control as NSView)?.Hidden == true)
            {
                parts.Add("hidden");
            }

            if ((control as NSControl)?.Enabled == false || (control as NSToolbarItem)?.Enabled == false)
            {
                parts.Add("disabled");
            }

            return string.Join(Environment.NewLine, new[] { string.Join(" ", parts) }.Concat(rows));
        }

        private static string Quote(string text)
        {
            return "\"" + (text ?? string.Empty).Replace("\n", "\\n") + "\"";
        }
    }
}
