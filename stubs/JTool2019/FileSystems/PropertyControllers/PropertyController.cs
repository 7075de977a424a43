// Stands in for the JTool2019 library: loads and saves a settings object in a file.
using System.IO;
using System.Text;
using JTool.FileSystems.Formatters;

namespace JTool.FileSystems.PropertyControllers
{
    public interface IPropertyController<T>
    {
        T LoadProperty(string file);

        void SaveProperty(T property, string file);
    }

    public class PropertyController<T> : IPropertyController<T>
    {
        private readonly JsonFormatter _formatter;

        public PropertyController(JsonFormatter formatter)
        {
            _formatter = formatter;
        }

        public T LoadProperty(string file)
        {
            return (T)_formatter.Deserialize(File.ReadAllText(file, Encoding.UTF8));
        }

        public void SaveProperty(T property, string file)
        {
            File.WriteAllText(file, _formatter.Serialize(property), new UTF8Encoding(false));
        }
    }
}
