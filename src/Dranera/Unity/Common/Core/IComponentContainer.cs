namespace Dranera.Unity.Common.Core
{
    /// <summary>
    /// Container of the client's components, each registered under the interface it is resolved by.
    /// </summary>
    public interface IComponentContainer
    {
        /// <summary>
        /// Gets the component registered under the interface <typeparamref name="T"/>.
        /// </summary>
        /// <typeparam name="T">Interface of the component.</typeparam>
        /// <returns>The registered component.</returns>
        T GetComponent<T>();

        /// <summary>
        /// Gets the component registered under the interface <typeparamref name="T"/> and a key, for
        /// interfaces that have several components.
        /// </summary>
        /// <typeparam name="T">Interface of the component.</typeparam>
        /// <param name="key">Name the component was registered with.</param>
        /// <returns>The registered component.</returns>
        T GetComponent<T>(string key);
    }
}
