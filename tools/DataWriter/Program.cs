/*
 * Builds binary table files: it scans its own assembly for types whose names end in
 * _ARRAY_DATAPATH, and pairs each one by name with its row type and its _ARRAY container. It fills
 * the container's items list from a JSON rows file through reflection, then serializes the
 * container with protobuf-net into a .bytes file under src/Resources. Fill and Convert call each
 * other to map nested objects and lists. MakeWords supplies generated rows for the word library
 * when it has no JSON file.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using LitJson;

namespace BeldeVia.Tools
{
    /// <summary>
    /// Writes the config tables: for every table class (X with X_ARRAY and X_ARRAY_DATAPATH) it
    /// reads rows/X.json (an array of rows, JSON keys named as the row's properties) and writes
    /// src/Resources/&lt;dataPath&gt;.bytes. A table without a rows file is written empty, except the
    /// word library, whose rows are made here.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Every path below is built from this root, so the tool works from any folder inside
            // the repository.
            string root = FindRoot();
            string rowsDir = Path.Combine(root, "tools", "DataWriter", "rows");
            string resources = Path.Combine(root, "src", "Resources");

            foreach (Type pathType in typeof(Program).Assembly.GetTypes())
            {
                if (!pathType.Name.EndsWith("_ARRAY_DATAPATH"))
                {
                    continue;
                }
                // Stripping the suffix from the full name keeps the namespace, so
                // N.X_ARRAY_DATAPATH leads to N.X and N.X_ARRAY. The row type and the container
                // must sit in the same namespace and assembly.
                string rowName = pathType.FullName.Substring(0, pathType.FullName.Length - "_ARRAY_DATAPATH".Length);
                Type rowType = pathType.Assembly.GetType(rowName);
                Type arrayType = pathType.Assembly.GetType(rowName + "_ARRAY");
                object array = Activator.CreateInstance(arrayType);
                // The list is read, not assigned, so the container's constructor must create it.
                // Rows added here go straight into the object that is serialized below.
                IList items = (IList)arrayType.GetProperty("items").GetValue(array, null);

                // The rows file uses the short type name, without the namespace.
                string rowsFile = Path.Combine(rowsDir, rowType.Name + ".json");
                if (File.Exists(rowsFile))
                {
                    JsonData rows = JsonMapper.ToObject(File.ReadAllText(rowsFile));
                    for (int i = 0; i < rows.Count; i++)
                    {
                        // The label, such as X[3], goes into error messages so a bad row can be
                        // found in the JSON.
                        items.Add(Fill(rowType, rows[i], rowType.Name + "[" + i + "]"));
                    }
                }
                else if (rowType == typeof(ResWordLibrary))
                {
                    MakeWords(items);
                }

                string dataPath = (string)pathType.GetProperty("dataPath").GetValue(Activator.CreateInstance(pathType), null);
                // Slashes in dataPath become folder separators, so a dataPath of A/B is written to
                // src/Resources/A/B.bytes.
                string target = Path.Combine(resources, dataPath.Replace('/', Path.DirectorySeparatorChar) + ".bytes");
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                using (FileStream file = File.Create(target))
                {
                    // The container's type is only known at run time, hence the non-generic
                    // serializer. File.Create overwrites any existing output.
                    ProtoBuf.Serializer.NonGeneric.Serialize(file, array);
                }
                Console.WriteLine("{0,-24} {1,4} rows -> {2}", rowType.Name, items.Count, dataPath);
            }
            return 0;
        }

        /// <summary>
        /// Builds one object of the given type from a JSON object; an unknown key is an error, so a
        /// misspelt field never goes unnoticed.
        /// </summary>
        private static object Fill(Type type, JsonData json, string where)
        {
            object target = Activator.CreateInstance(type);
            if (!json.IsObject)
            {
                throw new InvalidDataException(where + ": expected an object");
            }
            // GetProperty matches names exactly, so a JSON key must match the property's case.
            foreach (string key in json.Keys)
            {
                PropertyInfo property = type.GetProperty(key);
                if (property == null)
                {
                    throw new InvalidDataException(where + ": " + type.Name + " has no field " + key);
                }
                JsonData value = json[key];
                Type propertyType = property.PropertyType;
                if (propertyType.IsGenericType && propertyType.GetGenericTypeDefinition() == typeof(List<>))
                {
                    Type elementType = propertyType.GetGenericArguments()[0];
                    // Elements are appended to the list the new object already holds, so list
                    // properties must be initialized by the row type.
                    IList list = (IList)property.GetValue(target, null);
                    for (int i = 0; i < value.Count; i++)
                    {
                        list.Add(Convert(elementType, value[i], where + "." + key + "[" + i + "]"));
                    }
                }
                else
                {
                    property.SetValue(target, Convert(propertyType, value, where + "." + key), null);
                }
            }
            return target;
        }

        private static object Convert(Type type, JsonData value, string where)
        {
            if (type == typeof(string))
            {
                // A non-string JSON value is stored as its JSON text, so 5 becomes "5".
                return value.IsString ? (string)value : value.ToJson();
            }
            if (type.IsEnum)
            {
                // An enum accepts either its member name or its integer value.
                return value.IsString ? Enum.Parse(type, (string)value) : Enum.ToObject(type, (int)value);
            }
            if (type == typeof(bool))
            {
                return (bool)value;
            }
            if (type.IsPrimitive)
            {
                // The number is first unwrapped by its JSON kind, then converted to the field's
                // type. Converting 3.7 to an int rounds it to 4, and a value out of range throws.
                object number = value.IsDouble ? (object)(double)value : value.IsLong ? (object)(long)value : (object)(int)value;
                return System.Convert.ChangeType(number, type, System.Globalization.CultureInfo.InvariantCulture);
            }
            // Any other type is treated as a nested object and filled key by key.
            return Fill(type, value, where);
        }

        /// <summary>
        /// The name generator reads any two keys 1..824, so every key gets a word: two syllables
        /// picked from the key, plain placeholder words.
        /// </summary>
        private static void MakeWords(IList items)
        {
            string[] first = { "Ka", "Lo", "Mi", "Ra", "To", "Ve", "Zu", "Be", "Do", "Fi", "Ga", "Ho", "Ju", "Ne", "Pa", "Si", "Ty", "Wo", "Xa", "Yo", "Ar", "El", "Or", "Ul", "Is", "Ma", "Ri", "Qu", "Sa", "No" };
            string[] second = { "n", "x", "ra", "lo", "mi", "to", "vin", "dor", "ka", "ne", "ris", "tan", "bo", "ly", "go", "mar", "sen", "tix", "ul", "za", "ber", "cus", "den", "fa", "ko", "lin", "mo", "per" };
            for (int key = 1; key <= 824; key++)
            {
                ResWordLibrary word = new ResWordLibrary();
                word.ID = key.ToString();
                // The first syllable cycles through 30 entries and the second advances once per 30
                // keys. Key 1 gives Kan, key 31 gives Kax, and key 824 gives Neper. Since 30 × 28
                // = 840 covers all 824 keys, no two names repeat.
                word.NameEN = first[(key - 1) % first.Length] + second[(key - 1) / first.Length % second.Length];
                items.Add(word);
            }
        }

        /// <summary>
        /// The repository root: the first folder upward from here that holds src/Game.csproj.
        /// </summary>
        private static string FindRoot()
        {
            // The working folder is searched first, then the folder holding the binary.
            foreach (string start in new string[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
            {
                for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                {
                    if (File.Exists(Path.Combine(dir.FullName, "src", "Game.csproj")))
                    {
                        return dir.FullName;
                    }
                }
            }
            // This is reached only after both starting points have been walked up to the drive
            // root.
            throw new DirectoryNotFoundException("src/Game.csproj not found above " + Directory.GetCurrentDirectory());
        }
    }
}
