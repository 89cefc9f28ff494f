/*
 * Builds hull modules from JSON files; loadModules parses each path in order into an array of
 * equal length, one module per file.
 */
using Newtonsoft.Json.Linq;

public class HullModule : Module
{
  public HullModule(JObject json) : base(json)
  {

  }

  public static HullModule[] loadModules(string[] filenames) {
    HullModule[] modules = new HullModule[filenames.Length];
    for(int i = 0; i < filenames.Length; ++i) {
      modules[i] = new HullModule(Module.jsonFromFile(filenames[i]));
    }
    return modules;
  }
}

[System.Serializable]
public class HullModuleData
{
    public HullModuleData()
    {
    }
}
