/*
 * Base for data modules read from JSON: the constructor takes the integer "id" and string "name"
 * fields, and jsonFromFile parses a whole file whose root is cast to an object.
 */
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public abstract class Module
{
  private int id;
  private string name;

  protected Module(JObject json) {
    id = (int)json["id"];
    name = (string)json["name"];
  }

  public static JObject jsonFromFile(string jsonPath) {
    using (StreamReader sr = File.OpenText(jsonPath))
      return (JObject)JToken.ReadFrom(new JsonTextReader(sr));
  }
}

[System.Serializable]
public abstract class ModuleData
{
  protected ModuleData() {
  }
}
