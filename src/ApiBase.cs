using System;
using System.Collections.Generic;

namespace RenriVan
{
	/// <summary>
	/// The cross-promotion api answer, as zalrivia reads it from the server's json.
	/// </summary>
	public class ApiBase
	{
		public List<ItemNews> news;
		public List<ItemMoreGames> moregames;
		// three promotions, in the server's order
		public List<Promo> promo;

		public int HasNewNews;
		public int HasNewUpdates;
		public int HasNewVersionAvailable;

		// app of the day
		public int appodayId;
		public string appodayName;
		public string appodayUrl;
		public string appodayIconUrl;
	}

	public class ItemNews
	{
		public int NewsID;
		public string NewsLanguage;
		public string NewsTitle;
		public string NewsDesc;
		public DateTime NewsDate;
		public string NewsUrlLink;
		public string NewsUrlMarket;
		public string imgUrl;
	}

	public class ItemMoreGames
	{
		public string title;
		public string urlImg;
		public string urlMarket;
		public string pname;
		// 1 when the game is free
		public int free;
	}

	public class Promo
	{
		public int promoId;
		public string promoTitle;
		public string promoDesc;
		public string promoUrl;
		public string promoIconUrl;
		public string promoPName;
	}
}
