/*
 * Recruits a rookie by index and generates or synchronizes the rookie list.
 */
using Dranera.Unity.Common.Core;

public interface IRecruitmentFieldComponent
{
    IAsyncOperation<SoldierOperationEventArgs> RecruitSoldier(int index);

    IAsyncOperation<RecruitmentFieldEventArgs> GenerateRookies();

    IAsyncOperation<RecruitmentFieldEventArgs> SynchronizeRookies();
}
