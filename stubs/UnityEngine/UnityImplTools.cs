// Stand-in for the phone's plugin class lwm.libs.UnityImplTools (reached through AndroidJavaObject): contacts, text messages, photo saves, the clipboard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// The device behind new AndroidJavaObject("lwm.libs.UnityImplTools"). What the phone holds
    /// lives in the device's data folder (Application.persistentDataPath):
    /// contacts.txt, the contact list (one "name,phone" a line; the player's own file);
    /// sms_sent.txt, each text message sent (one "phone TAB text" a line);
    /// DCIM/, the photo album that SavePhoto copies into;
    /// clipboard.txt, the phone's clipboard.
    /// </summary>
    internal class UnityImplTools
    {
        public const string ClassName = "lwm.libs.UnityImplTools";
        public const string ContactsFile = "contacts.txt";
        public const string SentFile = "sms_sent.txt";
        public const string AlbumFolder = "DCIM";
        public const string ClipboardFile = "clipboard.txt";

        /// <summary>A text whose result has not gone back to the game yet (the phone sends one at a time).</summary>
        private static bool s_sending;

        private static readonly Encoding NoBom = new UTF8Encoding(false);

        /// <summary>A Java call by method name; an unknown method throws as Java does.</summary>
        public object Call(string methodName, object[] args)
        {
            switch (methodName)
            {
                case "GetAddressBook":
                    return GetAddressBook();
                case "SendSMS":
                    return SendSMS(Arg(args, 0), Arg(args, 1), Arg(args, 2));
                case "SavePhoto":
                    return SavePhoto(Arg(args, 0));
                case "SetClipboardText":
                    File.WriteAllText(DevicePath(ClipboardFile), Arg(args, 0) ?? string.Empty, NoBom);
                    return null;
                case "GetClipboardText":
                    string clip = DevicePath(ClipboardFile);
                    return File.Exists(clip) ? File.ReadAllText(clip, Encoding.UTF8) : string.Empty;
                case "JoinQQGroup":
                    // No QQ app on this phone: the group page cannot be opened.
                    return false;
                default:
                    throw new Exception("java.lang.NoSuchMethodError: no method " + methodName + " in class " + ClassName);
            }
        }

        private static string Arg(object[] args, int index)
        {
            return args != null && args.Length > index && args[index] != null ? args[index].ToString() : null;
        }

        private static string DevicePath(string name)
        {
            return Path.Combine(Application.persistentDataPath, name);
        }

        /// <summary>The contacts as "name,phone;name,phone" (empty when the phone has none).</summary>
        private static string GetAddressBook()
        {
            string file = DevicePath(ContactsFile);
            if (!File.Exists(file))
            {
                return string.Empty;
            }
            List<string> contacts = new List<string>();
            foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
            {
                string contact = line.Trim();
                if (contact.Length > 0)
                {
                    contacts.Add(contact);
                }
            }
            return string.Join(";", contacts.ToArray());
        }

        /// <summary>
        /// Starts sending: 0 while it goes, -10006 while an earlier text has no result yet. The
        /// result follows in a later frame as "SendSMS:0" (sent) or "SendSMS:3" (failed: not a phone
        /// number), to OnImplResult of the object named callObjName. An empty number sends to 10086.
        /// </summary>
        private static int SendSMS(string callObjName, string phoneNumber, string text)
        {
            if (s_sending)
            {
                return -10006;
            }
            if (string.IsNullOrEmpty(phoneNumber))
            {
                phoneNumber = "10086";
            }
            int code = 0;
            foreach (char c in phoneNumber.TrimStart('+'))
            {
                if (!char.IsDigit(c))
                {
                    code = 3;
                }
            }
            if (code == 0)
            {
                string line = phoneNumber + "\t" + (text ?? string.Empty).Replace("\r", " ").Replace("\n", " ");
                File.AppendAllText(DevicePath(SentFile), line + "\n", NoBom);
            }
            s_sending = true;
            NativeMessages.Post(callObjName, "OnImplResult", "SendSMS:" + code, () => s_sending = false);
            return 0;
        }

        /// <summary>Copies the picture into the album folder; false when there is no such file.</summary>
        private static bool SavePhoto(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                return false;
            }
            string album = DevicePath(AlbumFolder);
            Directory.CreateDirectory(album);
            File.Copy(path, Path.Combine(album, Path.GetFileName(path)), true);
            return true;
        }
    }

    /// <summary>
    /// Messages from the phone side to a named object (UnitySendMessage): handed over at the start
    /// of the next frame, on the main thread, to the active object of that name.
    /// </summary>
    internal static class NativeMessages
    {
        private struct Pending
        {
            public string objectName;
            public string methodName;
            public string message;
            public Action delivered;
        }

        private static readonly Queue<Pending> s_pending = new Queue<Pending>();

        public static void Post(string objectName, string methodName, string message, Action delivered)
        {
            lock (s_pending)
            {
                s_pending.Enqueue(new Pending() { objectName = objectName, methodName = methodName, message = message, delivered = delivered });
            }
        }

        /// <summary>Called by the frame loop.</summary>
        public static void Deliver()
        {
            while (true)
            {
                Pending one;
                lock (s_pending)
                {
                    if (s_pending.Count == 0)
                    {
                        return;
                    }
                    one = s_pending.Dequeue();
                }
                if (one.delivered != null)
                {
                    one.delivered();
                }
                GameObject target = World.Find(one.objectName);
                if (target == null)
                {
                    Debug.Log("SendMessage: object " + one.objectName + " not found!");
                    continue;
                }
                target.SendMessage(one.methodName, one.message, SendMessageOptions.RequireReceiver);
            }
        }
    }
}
