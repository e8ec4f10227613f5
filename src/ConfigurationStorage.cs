/*
 * Keeps a configuration source as JSON in the app's persistent data folder, wrapped with the app
 * version that was current when it was saved. LoadConfiguration only reads that file back.
 * UseEmbeddedConfiguration reads a copy from Resources and passes it to StoreConfiguration, which
 * writes the file and calls SetAsReadyToUse. A stored source counts only while its saved app
 * version equals the running one; otherwise ConfigVersion reports the invalid version given to the
 * constructor. Entity, built by the subclass from the source, can be read only after
 * SetAsReadyToUse has run.
 */
using System;
using System.IO;
using System.Runtime.Serialization;

using UnityEngine;

using Dranera.Unity.Common.Core;

public abstract class ConfigurationStorage<TSource, TEntity, TVersion> 
	where TSource : class 
	where TEntity : class 
{
	public event Action DataChanged;

	private readonly TVersion invalidConfigVersion;
	private readonly string fileName;
	private readonly JSONSerializer serializer;

	/// <summary>
	/// Set by each of the three loading paths, so ConfigVersion throws only until one of them has
	/// been called.
	/// </summary>
	private bool isInitialized = false;
	private bool isReadyToUse;
	private TEntity entity;
	private SourceContainer sourceContainer;

	protected abstract TEntity InitializeEntity(TSource source);

	protected abstract TVersion GetSourceVersion(TSource source);

	protected ConfigurationStorage(TVersion invalidConfigVersion, string fileName)
	{
		this.invalidConfigVersion = invalidConfigVersion;
		this.fileName = fileName;
		this.serializer = new JSONSerializer();
	}

	public bool IsReadyToUse
	{
		get { return isReadyToUse; }
	}

	public bool IsValidSourceLoaded
	{
		get { return this.Source != null && this.IsValidAppVersion; }
	}

	public TEntity Entity
	{
		get
		{
			if (!isReadyToUse)
			{
				throw new InvalidOperationException("Data is not up to date. Using entity before login or registration is not permitted.");
			}

			return entity;
		}
	}

	public TVersion ConfigVersion
	{
		get
		{
			if (!isInitialized)
			{
				throw new InvalidOperationException("Data is not initialized.");
			}

			// A file saved under one app version and read after the version changed gives
			// invalidConfigVersion, even though Source itself is not null.
			return Source != null && IsValidAppVersion ? GetSourceVersion(Source) : invalidConfigVersion;
		}
	}

	public void LoadConfiguration()
	{
		// Set first so the ConfigVersion read in the success log below does not throw.
		isInitialized = true;

		Logger.Log(string.Format("Try to load data file from the path: {0}", StoragePath), "CONFIGURATION");

		SourceContainer container = null;
        StreamReader reader = null;
		try
		{
			if (File.Exists(StoragePath))
			{
				reader = File.OpenText(StoragePath);
				string configString = reader.ReadToEnd();
				// Any read or parse exception is caught below and leaves container null, so a
				// damaged file ends the same way as a missing one.
				container = serializer.Deserialize<SourceContainer>(configString);
			}
			else
			{
				Logger.Log(string.Format("No stored configuration file found in path: {0}", StoragePath), "CONFIGURATION");
			}
		}
		catch (Exception ex)
		{
			Logger.LogWarning(string.Format("Couldn't deserialize stored configuration file: {0}", ex.Message), "CONFIGURATION");
		}
		finally
		{
			if (reader != null)
				reader.Close();
		}

		// The loaded container replaces any earlier one, but the storage is not marked ready;
		// SetAsReadyToUse has to be called to build Entity.
		this.sourceContainer = container;

		if (this.sourceContainer != null)
		{
			Logger.Log(string.Format("{0} was loaded successfully. Version: {1}", GetType().Name, ConfigVersion), "CONFIGURATION");
		}
	}

    public void UseEmbeddedConfiguration()
    {
		isInitialized = true;

		Logger.Log(string.Format("Try to load data file from the resources: {0}", ResourcePath), "CONFIGURATION");

        var confBin = (TextAsset)Resources.Load(ResourcePath, typeof(TextAsset));

        if (confBin == null)
        {
            // A missing resource throws, while a resource that fails to parse is only logged and
            // leaves the current state unchanged.
            throw new FileNotFoundException(string.Format("Error reading configuration from resources. File name: {0}.", ResourcePath));
        }

        var config = confBin.text;

        TSource deserializedConfig = null;
        try
        {
            deserializedConfig = serializer.Deserialize<TSource>(config);
        }
        catch (Exception ex)
        {
			Logger.LogWarning(string.Format("Couldn't deserialize configuration file stored in the resources: {0}", ex.Message), "CONFIGURATION");
        }

        if (deserializedConfig != null)
        {
            // Saving here also writes the embedded data to the persistent file stamped with the
            // current app version, so a later LoadConfiguration sees it as valid.
            StoreConfiguration(deserializedConfig);
        }
		
		Logger.Log(string.Format("{0} was loaded successfully. Version: {1}", GetType().Name, ConfigVersion), "CONFIGURATION");
    }

    public void StoreConfiguration(TSource data)
    {
        AssertUtils.NotNull(data, "data");
		isInitialized = true;
		// The in-memory container is replaced before the write, so if writing fails the new data
		// is held but SetAsReadyToUse is not reached.
		sourceContainer = new SourceContainer
		{
			AppVersion = ConfigurationManager<AppConfiguration>.Configuration.Version, 
			Source = data
		};

        Logger.Log(string.Format("Save configuration file to the path: {0}", this.StoragePath), "CONFIGURATION");
        
        StreamWriter writer = null;
        try
        {
			writer = File.CreateText(this.StoragePath);

			var serialized = serializer.Serialize(sourceContainer);
            writer.WriteLine(serialized);
        }
        catch (IOException ex)
        {
            throw new InvalidOperationException("An error has occurred while storing configuration. Error Message: " + ex.Message, ex);
        }
        catch (SerializationException ex)
        {
            throw new InvalidOperationException("An error has occurred while serializing configuration. Error Message: " + ex.Message, ex);
        }
        finally
        {
            if (writer != null)
                writer.Close();
        }
        
        SetAsReadyToUse();
    }

    public void SetAsReadyToUse()
    {
        // Source can be null here, for example after LoadConfiguration found no file, and it is
        // passed to InitializeEntity as is.
        entity = InitializeEntity(Source);
        this.isReadyToUse = true;

        OnDataChanged();

		Logger.Log(string.Format("{0} is set as ready to use. Version: {1}.", GetType().Name, ConfigVersion), "CONFIGURATION");
    }

    protected TSource Source
    {
		get
		{
			return sourceContainer == null ? null : sourceContainer.Source;
		}
    }

	protected bool IsValidAppVersion
	{
		get
		{
			return sourceContainer != null && sourceContainer.AppVersion == ConfigurationManager<AppConfiguration>.Configuration.Version;
		}
	}

	protected JSONSerializer Serializer
	{
		get { return this.serializer; }
	}

    private string StoragePath
    {
        get { return Application.persistentDataPath + "/" + fileName; }
    }

    private string ResourcePath
    {
		// The extension is dropped for the Resources lookup: a fileName of "units.json" gives
		// "Configuration/units".
		get { return "Configuration/" + Path.GetFileNameWithoutExtension(fileName); }
    }

    private void OnDataChanged()
    {
        if (this.DataChanged != null)
            this.DataChanged();
    }

	private class SourceContainer
	{
		public string AppVersion { get; set; }
		
		public TSource Source { get; set; }
	}
}
