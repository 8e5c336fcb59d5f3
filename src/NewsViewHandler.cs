using System.Collections.Generic;
using GenericMenus;
using UnityEngine;

/// <summary>
/// Lists the gang's news, newest first, each with its age.
/// </summary>
public class NewsViewHandler : GM_UIView
{
	[SerializeField] TextMesh[] rows;

	public void Show(List<NewsBO> news)
	{
		for (int i = 0; i < rows.Length; i++)
		{
			rows[i].text = i < news.Count ? news[i].NewsText + "  " + news[i].EventBefore : string.Empty;
		}
		Show();
	}
}
