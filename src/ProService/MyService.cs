using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Pipes;
using System.Text;
using Newtonsoft.Json;

namespace ProService
{
    /// <summary>
    /// A service reached over the named pipe of its name: one JSON line in, one JSON line out.
    /// </summary>
    public class MyService
    {
        /// <summary>
        /// A request fails after this many milliseconds when nothing listens on the pipe.
        /// </summary>
        private const int ConnectTimeout = 100;

        private String mName;

        public static MyService GetService(String name)
        {
            return new MyService { mName = name };
        }

        public Param Request(Param pa)
        {
            using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", mName, PipeDirection.InOut))
            {
                pipe.Connect(ConnectTimeout);
                StreamWriter writer = new StreamWriter(pipe, new UTF8Encoding(false));
                writer.WriteLine(JsonConvert.SerializeObject(pa.Pa));
                writer.Flush();
                String reply = new StreamReader(pipe, Encoding.UTF8).ReadLine();
                if (reply == null) throw new IOException("No reply from " + mName);
                return new Param { Pa = DeserializeObj<Dictionary<String, Object>>(reply) };
            }
        }

        public static T DeserializeObj<T>(String value)
        {
            return JsonConvert.DeserializeObject<T>(value);
        }
    }
}
