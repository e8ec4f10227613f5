/*
 * Training lookups keyed by training number (price, base duration, available points and reset
 * price), plus the maximum training level.
 */
using Dranera.PocketTroopers.Common;

public interface ITrainingConfiguration
{
    Price GetTrainingPrice(int trainingNumber);
    System.TimeSpan GetTrainingTimeBase(int trainingNumber);
    int GetTrainingPointAvailable(int trainingNumber);
    int GetMaxTrainingLevel();
    Price GetTrainingResetPrice(int trainingNumber);
}
