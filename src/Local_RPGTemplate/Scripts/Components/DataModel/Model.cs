/*
 * Abstract data-model base with empty pre-save and post-load hooks, an abstract Save, and a
 * ToString that serializes to JSON.
 */
using Newtonsoft.Json;

public abstract class Model
{
    public virtual void PreSave()
    {
    }

    public virtual void PostLoad()
    {
    }

    public abstract void Save(bool sensitive = false, string key = null);

    public override string ToString()
    {
        return JsonConvert.SerializeObject(this);
    }
}
