/*
 * Builds a converter from its bare class name by reflection. The name is prefixed with the
 * TypeConverter namespace, looked up in the calling assembly and created through its parameterless
 * constructor. An unknown name, or a type that is not an ITypeConverter, gives null.
 */
using System;
using System.Reflection;


namespace Kies.Common.DeviceServiceLib.DeviceManagement.TypeConverter
{
    static class ConverterFactory
    {
        public static ITypeConverter QueryConverter(string name)
        {
            Type type = null;

            string className = "Kies.Common.DeviceServiceLib.DeviceManagement.TypeConverter." + name;

            // GetCallingAssembly is the assembly of whoever calls QueryConverter, so the converter
            // classes are found only in that assembly.
            Assembly assebmly = Assembly.GetCallingAssembly();

            if (assebmly == null)
                return null;

            type = assebmly.GetType(className);

            if (type == null)
                return null;

            Type[] types = new Type[0];
            ConstructorInfo constructor = type.GetConstructor(types);
            object obj = constructor.Invoke(null);

            if (obj == null)
                return null;

            return obj as ITypeConverter;
        }
    }
}
