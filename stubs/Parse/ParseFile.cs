// Stands in for the Parse Unity SDK's ParseFile: saving writes the bytes under a unique name into the
// in-process server's files folder (persistentDataPath/ParseFiles); Url is a file:// URI WWW can read.
using System;
using System.IO;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseFile
    {
        readonly byte[] data;

        public ParseFile(string name, byte[] data)
        {
            Name = name;
            this.data = data;
        }

        public string Name { get; private set; }
        public Uri Url { get; private set; }

        public Task SaveAsync()
        {
            string folder = ParseServer.FilesFolder;
            return Task.Run(() =>
            {
                Directory.CreateDirectory(folder);
                string fileName = Guid.NewGuid().ToString("N") + "-" + Name;
                string path = Path.GetFullPath(Path.Combine(folder, fileName));
                File.WriteAllBytes(path, data);
                Name = fileName;
                Url = new Uri("file://" + path);
            });
        }
    }
}
