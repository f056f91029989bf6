// Stand-in for Windows Media Center (the host program, not rebuilt): starts the add-in
// named in a Registration.xml, then runs one page action per line of standard input.
// Usage: mono MediaCenterHost.exe <path to Registration.xml>
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Microsoft.MediaCenter.Hosting;
using Microsoft.MediaCenter.UI;

namespace MediaCenterHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: mono MediaCenterHost.exe <path to Registration.xml>");
                return 2;
            }

            string registrationPath = Path.GetFullPath(args[0]);
            string folder = Path.GetDirectoryName(registrationPath);
            XmlDocument registration = new XmlDocument();
            registration.Load(registrationPath);
            XmlElement entryPoint = (XmlElement)registration.GetElementsByTagName("entrypoint")[0];
            Console.WriteLine(entryPoint.GetAttribute("title"));

            // Add-in assemblies are looked for as DLLs in the Registration.xml folder. Media
            // Center itself loads add-in assemblies from the global assembly cache.
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string file = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            Type addInType = Type.GetType(entryPoint.GetAttribute("addin"), true);
            object addIn = Activator.CreateInstance(addInType);

            AddInHost host = new AddInHost();
            ((IAddInModule)addIn).Initialize(new Dictionary<string, object>(), new Dictionary<string, object>());
            ((IAddInEntryPoint)addIn).Launch(host);

            string line;
            while (!host.ApplicationContext.IsClosed && (line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#", StringComparison.Ordinal))
                {
                    continue;
                }

                try
                {
                    RunAction(line);
                }
                catch (Exception ex)
                {
                    while (ex.InnerException != null)
                    {
                        ex = ex.InnerException;
                    }

                    Console.WriteLine("error: " + ex.Message.Replace(Environment.NewLine, " "));
                }
            }

            ((IAddInModule)addIn).Uninitialize();
            return 0;
        }

        // Runs "Property.Name.0.Method arg1 arg2" against the current page's properties, or "back".
        private static void RunAction(string line)
        {
            HistoryOrientedPageSession session = HistoryOrientedPageSession.Current;
            if (session == null || session.CurrentProperties == null)
            {
                throw new InvalidOperationException("no page is shown");
            }

            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 1 && words[0] == "back")
            {
                session.BackPage();
                return;
            }

            string[] path = words[0].Split('.');
            string[] arguments = words.Skip(1).ToArray();
            object value;
            if (!session.CurrentProperties.TryGetValue(path[0], out value))
            {
                throw new ArgumentException("the page has no property " + path[0]);
            }

            for (int i = 1; i < path.Length; i++)
            {
                if (value == null)
                {
                    throw new ArgumentException(path[i - 1] + " is null");
                }

                int index;
                PropertyInfo property = value.GetType().GetProperty(path[i]);
                if (value is IList && int.TryParse(path[i], out index))
                {
                    value = ((IList)value)[index];
                }
                else if (property != null && (i < path.Length - 1 || arguments.Length == 0))
                {
                    value = property.GetValue(value);
                }
                else if (i == path.Length - 1)
                {
                    Print(CallMethod(value, path[i], arguments), false);
                    return;
                }
                else
                {
                    throw new ArgumentException(value.GetType().Name + " has no property " + path[i]);
                }
            }

            if (arguments.Length > 0)
            {
                throw new ArgumentException(words[0] + " is not a method");
            }

            Print(value, true);
        }

        private static object CallMethod(object target, string name, string[] arguments)
        {
            MethodInfo method = target.GetType().GetMethods()
                .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments.Length);
            if (method == null)
            {
                throw new ArgumentException(target.GetType().Name + " has no method " + name + " taking " + arguments.Length + " argument(s)");
            }

            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[arguments.Length];
            for (int i = 0; i < arguments.Length; i++)
            {
                values[i] = Convert.ChangeType(arguments[i], parameters[i].ParameterType, CultureInfo.InvariantCulture);
            }

            return method.Invoke(target, values);
        }

        private static void Print(object value, bool showNull)
        {
            IList list = value as IList;
            if (value == null)
            {
                if (showNull)
                {
                    Console.WriteLine("(null)");
                }
            }
            else if (list != null)
            {
                // Show the list as a view would: ask for each item's slow data, then show the items.
                VirtualList virtualList = list as VirtualList;
                for (int i = 0; virtualList != null && i < virtualList.Count; i++)
                {
                    virtualList.RequestSlowData(i);
                }

                for (int i = 0; i < list.Count; i++)
                {
                    Console.WriteLine("  [" + i + "] " + (list[i] == null ? "(null)" : list[i].ToString()));
                }
            }
            else
            {
                Console.WriteLine(value);
            }
        }
    }
}
