// Stand-in for DeviceServiceModelDBLib, the interop of the native COM server that holds the
// database of known phone models and their properties. That database ships with the native
// server and is not here: the stand-in knows no model, so every model it hands out has no
// properties and reads each as an empty string, as the server does for an unknown name.
using System;

namespace DeviceServiceModelDBLib
{
    public interface IModel
    {
        string getProperty(string name);
    }

    public interface model : IModel
    {
    }

    public interface IModelDB
    {
        model getModel(string modelName);
    }

    public interface ModelDB : IModelDB
    {
    }

    public class modelClass : model
    {
        private readonly string modelName;

        public modelClass(string modelName)
        {
            this.modelName = modelName;
        }

        public string getProperty(string name)
        {
            return "";
        }
    }

    public class ModelDBClass : ModelDB
    {
        public model getModel(string modelName)
        {
            return new modelClass(modelName);
        }
    }
}
