/*
 * Declares level browsing. Searches are stopped or checked per BrowserContextType, or driven by a
 * FilterBase. Results arrive through callbacks that take a bool, a LevelsSearchResults and an int,
 * and the shown range is set by a first and a last level index. The interface also marks cached
 * creation and thumbnail data as up to date, turns feed metadata into levels, downloads feed
 * levels from a list of ids, and clears groups of stored search results by kind, user id or server
 * id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IContentBrowser
{
	void StopSearch(ContentBrowser.BrowserContextType context);
	void SetSearchResultsView(ContentBrowser.FilterBase phrase, int firstLevel, int lastLevel);
	void GetMoreResults(ContentBrowser.FilterBase phrase, System.Action<bool, ContentBrowser.LevelsSearchResults, int> onSearchResultsCallback);
	ContentBrowser.LevelsSearchIndexer GetLastSearchResults(ContentBrowser.BrowserContextType ctx);
	void GetLastResults(ContentBrowser.FilterBase ctx, System.Action<bool, ContentBrowser.LevelsSearchResults, int> onSearchResultsCallback);
    bool IsNextLevelAvailable(ContentKey key, bool gameWon = false);
	bool IsSearchRunning(ContentBrowser.BrowserContextType ctx);

	void SetCacheInfoTimestamp(string localId, DateTime newTimeStamp);
	void SetCreationDataUpToDate(ContentKey key);
	void SetThumbnailDataUpToDate(ContentKey key);

	void ProcessFeedResults(List<CloudLevelMetaData> metas);
	void GetFeedLevels(List<string> ids, Action<bool, List<ContentKey>> onDownloadCompleted);

	void ClearMyCommentedSearchResults();
	void ClearSearchResultsContainingLevel(string serverId);
	void ClearUserLikedSearchResults(string userId);
	void ClearAnyNewestResults();
	void ClearMyFollowerSearchResults();
	void ClearFeaturedSearch();
	void ClearMyLevelsSearchResults();
	void ClearPlayedSearchResults(string userId);
	void ClearUserPublishedLevels(string userId);
}
