/*
 * Creates a converter from a short class name: the name is prefixed with the TypeConverter
 * namespace, looked up in the calling method's assembly, and built through its public
 * parameterless constructor. An unknown name gives null, and so does a type that does not
 * implement ITypeConverter.
 */
using System;
using System.Reflection;


namespace CalleVex.Services.DeviceManagementImpl.TypeConverter
{
    static class ConverterFactory
    {
        public static ITypeConverter QueryConverter(string name)
        {
            Type t = null;
            String namefull = "CalleVex.Services.DeviceManagementImpl.TypeConverter." + name;
            Assembly ab = Assembly.GetCallingAssembly();
            if (ab == null)
            {
                return null;
            }

            t = ab.GetType(namefull);
            if (t == null)
            {
                return null;
            }

            Type[] noneType = new Type[] { };
            ConstructorInfo cons = t.GetConstructor(noneType);
            Object oconverter = cons.Invoke(null);
            if (oconverter == null)
            {
                return null;
            }

            return oconverter as ITypeConverter;
        }
    }
}
