/*
 * Holds a text and a target type until Run is called, then deserializes them with the given
 * serializer and raises Finished once, whether it succeeded or failed. A failure is stored in
 * Exception and leaves Data null, so a listener checks Exception first.
 */
using System;

namespace Dranera.PocketTroopers.Common.Simulation
{
    /// <summary>
    /// Deserializes a text into an object of the given type when it runs, and reports it through
    /// Finished.
    /// </summary>
    public sealed class AsyncDeserialization : IDeserialization
    {
        private readonly JSONSerializer serializer;
        private readonly string text;
        private readonly Type type;

        public AsyncDeserialization(JSONSerializer serializer, string text, Type type)
        {
            this.serializer = serializer;
            this.text = text;
            this.type = type;
        }

        public event Action<IDeserialization> Finished;

        public object Data { get; private set; }

        public Exception Exception { get; private set; }

        public void Run()
        {
            try
            {
                this.Data = this.serializer.Deserialize(this.text, this.type);
            }
            catch (Exception ex)
            {
                // The exception is kept, not rethrown, so that Finished still fires.
                this.Exception = ex;
            }

            if (this.Finished != null)
            {
                this.Finished(this);
            }
        }
    }
}
