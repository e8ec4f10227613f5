/*
 * Posts a request to repair broken soldier skills as an ad reward and returns the new balance,
 * skill points and mapped ad rewards. The constructor builds a map from soldier id to broken skill
 * slot index out of the BrokenSkill array. Body serializes that map on every read.
 */
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;
using Dranera.Unity.Common.Networking.Rest;
using System;
using System.Collections.Generic;

public sealed class RepairSkillsWithAdsOperation : AuthorizedOperation<ApplyAdRewardEventArgs>
{
    /// <summary>
    /// Keys are soldier ids and values are the slot index of that soldier's broken skill, one entry
    /// per soldier.
    /// </summary>
    private readonly IDictionary<int, int> soldiersSkillsData;

	public RepairSkillsWithAdsOperation(IRestClient webClient, IPocketTroopsOperationsFailureHandler operationsFailureHandler, BrokenSkill[] soldiersSkillsData, string url) : base(webClient, operationsFailureHandler, url)
	{
		IDictionary<int, int> brokenSoldiersSkills = new Dictionary<int, int>();
		// An empty array yields an empty map. A null array throws NullReferenceException in the
		// foreach.
		foreach(BrokenSkill brokenSkill in soldiersSkillsData) {
			// Dictionary.Add throws ArgumentException when two entries share a SoldierId. For
			// example, soldiers 5 and 9 with slots 2 and 0 give {5: 2, 9: 0}, but a second entry
			// for soldier 5 would throw.
			brokenSoldiersSkills.Add(brokenSkill.SoldierId, brokenSkill.Skill.SlotIndex);
		}
		this.soldiersSkillsData = brokenSoldiersSkills;
		RestRequestType = RequestType.Post;
	}

	public override string Body
	{
		get
		{
			return Serializer.Serialize(soldiersSkillsData);
		}
	}

    protected override Type GetResponseOkObjectType()
    {
		return typeof(ResponseOk<ApplyAdRewardResponseDTO>);
	}

    protected override ApplyAdRewardEventArgs GetSucceededArgs(ResponseOk responseOk)
    {
        ResponseOk<ApplyAdRewardResponseDTO> response = (ResponseOk<ApplyAdRewardResponseDTO>)responseOk;
        ApplyAdRewardResponseDTO applyAdRewardResponseDTO = response.Content;
        Money balanceObject = applyAdRewardResponseDTO.Balance;
        int skillPoints = applyAdRewardResponseDTO.SkillPoints;

        // Only the Rewards collection of the reply's AdRewards is mapped into entities.
        IEnumerable<AdRewardData> adRewardData = EntitiesDtoMapper.ToEntity(applyAdRewardResponseDTO.AdRewards.Rewards);

        Logger.Log(string.Format("Process Repair Skills With Ads operation response.  Money: {0}, SkillPoints: {1}.", balanceObject, skillPoints), "NETWORKING", LogLevel.Info);
		// Balance and skill points are read again from the DTO, so they match the values just
		// logged.
		return new ApplyAdRewardEventArgs(applyAdRewardResponseDTO.Balance, applyAdRewardResponseDTO.SkillPoints, adRewardData);
    }
}
