/// <summary>
/// Gives a transition's duration and maps a normalized transition time to a normalized value.
/// </summary>
public interface ITransitionParameters
{
    float Duration { get; }

    float EvaluateTransitionNormValue(float normTransitionTime);
}
