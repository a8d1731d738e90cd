/*
 * Generic base for models stored as strings in PlayerPrefs. Each subtype's default key is "k" plus
 * its type name. Save runs PreSave and then stores the result of ToString. Load deserializes and
 * runs PostLoad, and returns a fresh instance when nothing is stored or deserializing gives null.
 * A custom key passed to Save or used by Load is remembered, so Delete removes that entry.
 */
using UnityEngine;
using Newtonsoft.Json;

public abstract class Model<T> : Model where T : Model, new()
{
	private string _modelKey = null;

	protected Model ()
	{
	}

	[JsonIgnore]
	public static string kModelKey
	{
		// Example: for T named UserModel, the key is "kUserModel".
		get { return "k" + typeof (T).Name; }
	}

	public override void Save(bool sensitive = false, string key = null)
	{
		if (key.IsNullOrEmpty ())
		{
			key = kModelKey;
		} else
		{
			_modelKey = key;
		}

		PreSave ();

		string serialized = ToString ();

		if (sensitive)
		{
			CustomDebug.Log ("sensitive model " + key);
		}

		CustomDebug.Log ("saving model " + sensitive + ":" + key + ":" + (sensitive ? "<hidden>" : serialized));

		PlayerPrefs.SetString (key, serialized);
	}

	public void Delete()
	{
		string deleteKey = kModelKey;

		if (!_modelKey.IsNullOrEmpty ())
		{
			deleteKey = _modelKey;
		}

		CustomDebug.Log ("deleting model with key:" + deleteKey);
		PlayerPrefs.DeleteKey (deleteKey);
	}

	public static T Load(bool sensitive = false, string key = null, JsonConverter converter = null)
	{
		if (key.IsNullOrEmpty ())
		{
			key = kModelKey;
		}

		string serialized = PlayerPrefs.GetString(key);

		CustomDebug.Log ("loading model " + sensitive + ":" + key + ":" + (sensitive ? "<hidden>" : serialized));

		if (sensitive)
		{
			CustomDebug.Log ("sensitive model " + key);
		}

		if (string.IsNullOrEmpty(serialized))
		{
			// Fresh instances skip PostLoad and keep no custom key.
			return new T ();
		}

		T model = serialized.DeserializeObject<T> (converter);

		if (model == null)
		{
			CustomDebug.Log("serializedUser is null");
			return new T ();
		}

		(model as Model<T>)._modelKey = key;
		model.PostLoad ();

		return model;
	}

	public static T Load (JsonConverter converter)
	{
		return Load (false, null, converter);
	}
}
