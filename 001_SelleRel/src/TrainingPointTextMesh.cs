/*
 * Writes the training point text from the saved upgrade stats and the total training limit, and on
 * each refreshing enable registers itself as the current training point display on
 * GUIEventHandler.
 */
using UnityEngine;

public class TrainingPointTextMesh : TextMeshUpdater
{
	protected override string GetMeshTextString()
	{
		StatUpgradeInfo stat=SaveData.GetUpgrade();
		int maxTrainings=Constants.instance._trainLimitTotal;
		return GameEventHandler.GetTrainingPointString(stat, maxTrainings);
	}
	protected override void SetCurrentUpdater()
	{
		if(null!=GUIEventHandler.instance) {
			GUIEventHandler.instance.curTrainingPoint=this;
		}
	}
}
