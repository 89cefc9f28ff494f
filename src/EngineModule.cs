/*
 * Builds engine modules from JSON files: loadModules parses each path in order into an array of
 * the same length, and the base class reads id and name.
 */
using Newtonsoft.Json.Linq;

public class EngineModule : Module
{
  public EngineModule(JObject json) : base(json)
  {

  }

  public static EngineModule[] loadModules(string[] filenames) {
    EngineModule[] modules = new EngineModule[filenames.Length];
    for(int i = 0; i < filenames.Length; ++i) {
      modules[i] = new EngineModule(Module.jsonFromFile(filenames[i]));
    }
    return modules;
  }
}

[System.Serializable]
public class EngineModuleData
{
    public EngineModuleData()
    {
    }
}
