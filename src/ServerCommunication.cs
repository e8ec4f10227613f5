/*
 * Acts as a registry of components looked up by interface type name, with an optional string key
 * added to the dictionary key. RegisterComponent checks both arguments for null and checks that
 * the instance implements the given interface. It then stores the instance, replacing any earlier
 * entry under the same key. GetComponent<T> looks up typeof(T).Name, alone or with the key, and
 * throws InvalidComponentException when nothing was registered there.
 */
using System;
using System.Collections.Generic;
using Dranera.Unity.Common.Core;
using Dranera.Unity.Common.Networking;

public class ServerCommunication : IComponentContainer, ICommunication
{
	/// <summary>
	/// For example, interface IShopComponent with key "a" is stored as "IShopComponent+a".
	/// </summary>
	private const string KEY_MASK = "{0}+{1}";

	private readonly Dictionary<string, object> components = new Dictionary<string, object>();

	public event Action<ConnectionStateChangedArgs> ConnectionStateChanged;

	T IComponentContainer.GetComponent<T>()
	{
		if (!components.ContainsKey(typeof(T).Name))
		{
			throw new InvalidComponentException(string.Format("Component interface {0} was not registered.", typeof(T)));
		}

		return (T)components[typeof(T).Name];
	} 

	T IComponentContainer.GetComponent<T>(string key)
	{
		var compoentKey = string.Format(KEY_MASK, typeof(T).Name, key);
		if (!components.ContainsKey(compoentKey))
		{
			throw new InvalidComponentException(string.Format("Component interface {0} with key {1} was not registered.", typeof(T), key));
		}

		return (T)components[compoentKey];
	}

	public ConnectionStates ConnectionState
	{
		get { throw new NotSupportedException(); }
	}

	public void RegisterComponent(object component, Type componentInterface)
	{
		AssertUtils.NotNull(component, "component");
		AssertUtils.NotNull(componentInterface, "componentInterface");

		if (!componentInterface.IsInstanceOfType(component))
		{
			throw new InvalidComponentException(string.Format("Provided instance of component does not implement '{0}' interface.", componentInterface));
		}

		// Only the simple type name is stored, so interfaces with the same name in different
		// namespaces share one entry. A keyed registration never collides with an unkeyed one,
		// because of the '+'.
		components[componentInterface.Name] = component;
	}

	public void RegisterComponent(object component, Type componentInterface, string key)
	{
		AssertUtils.NotNull(component, "component");
		AssertUtils.NotNull(componentInterface, "componentInterface");

		if (!componentInterface.IsInstanceOfType(component))
		{
			throw new InvalidComponentException(string.Format("Provided instance of component does not implement '{0}' interface.", componentInterface));
		}

		components[string.Format(KEY_MASK, componentInterface.Name, key)] = component;
	}
}
