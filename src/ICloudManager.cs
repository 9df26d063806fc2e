/*
 * Declares the cloud manager's members: namespace objects for comments, levels, user, server,
 * followers, scores, contests and feeds, and an error event that carries a CloudErrorsEnum. Tasks
 * are stopped or checked by CloudTaskType, and a single AdvCloudTask can also be stopped on its
 * own.
 */
using System;
using UnityEngine;

public interface ICloudManager
{

	#region namespaces
	CloudManager.CloudCommentsNamespace Comments { get; }
	CloudManager.CloudLevelsNamespace Levels { get; }
	CloudManager.CloudUserNamespace User { get; }
	CloudManager.CloudServerNamespace Server { get; }
	CloudManager.CloudFollowersNamespace Followers { get; }
    CloudManager.CloudScoresNamespace Scores { get; }
    CloudManager.CloudContestsNamespace Contests { get; }
    CloudManager.CloudFeedsNamespace Feeds { get; }
	#endregion

	#region events
	event System.Action<CloudManager.CloudErrorsEnum> OnCloudError;
	#endregion

	#region Task handling
	void StopTaskOfType(CloudManager.CloudTaskType taskTypeId);
	void StopSpecificTask(CloudManager.AdvCloudTask task);
	bool IsTaskOfTypeRunning(CloudManager.CloudTaskType taskTypeId);
	#endregion
}
