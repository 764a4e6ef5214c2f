/*
 * Runs one Python script, named by the sole command-line argument, in an embedded IronPython
 * engine whose import search path is the executable's folder and its Lib subfolder; errors are
 * printed as Python-style tracebacks.
 */
using IronPython.Hosting;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace AlraVan
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("The usage is: AlraVan.exe *.py");
                return;
            }
            var engine = Python.CreateEngine();
            var scope = engine.CreateScope();

            // 加载同目录下的Lib目录
            var assemblyPath = System.Reflection.Assembly.GetExecutingAssembly().Location;
            var path = Directory.GetParent(assemblyPath).FullName;

            var paths = new List<string>();
            paths.Add(path);
            paths.Add(Path.Combine(path, "Lib"));

            // Search paths are set before the script runs so its imports resolve against these
            // folders.
            engine.SetSearchPaths(paths.ToArray());

            string file = args[0];
            try
            {
                var source = engine.CreateScriptSourceFromFile(file);
                source.ExecuteProgram();
            }
            catch (Exception e)
            {
                // Formats the error as the Python engine reports it, not as a .NET stack trace.
                var eo = engine.GetService<Microsoft.Scripting.Hosting.ExceptionOperations>();
                Console.Write(eo.FormatException(e));
            }
        }
    }
}
