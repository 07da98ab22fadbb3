/*
 * Button handlers log which more-games control was pressed, the logo or the plus button. Both then
 * open the configured more-games URL.
 */
using UnityEngine;
using UnityEngine.UI;
using FenleZo.FindDiff.Model;
using FenleZo.FindDiff.Model.Manager;

namespace FenleZo.FindDiff.UI.Actors
{
	public class MoreGames : MonoBehaviour
	{
		/////////////////////////////////////////////////////////////////////////////////////////
		public void OpenMoreGamesLogo()
		{
			AnalyticsMediator.Instance.LogEvent(AnalyticsMediator.EVENT_CATEGORY__LOBBY, AnalyticsMediator.EVENT_ACTION__MORE_GAMES_LOGO);

			OpenMoreGames();
		}

		public void OpenMoreGamesButton()
		{
			AnalyticsMediator.Instance.LogEvent(AnalyticsMediator.EVENT_CATEGORY__LOBBY, AnalyticsMediator.EVENT_ACTION__MORE_GAMES_PLUS);

			OpenMoreGames();
		}

		/// <summary>
		/// Shared by both handlers, so they differ only in the analytics action they log.
		/// </summary>
		void OpenMoreGames()
		{
			Application.OpenURL(User.Instance.gameConfig.MoreGamesUrl);
		}
	}
}
