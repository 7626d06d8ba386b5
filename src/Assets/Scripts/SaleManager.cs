/*
 * Works out a weekend sale from the local clock. IsSaleDay is true on Saturday and Sunday. The two
 * countdowns call Next to find the coming Monday (sale end) or Saturday (next sale) at midnight,
 * then format the time left as a whole-day count plus zero-padded hh:mm:ss.
 */
using System;

public class SaleManager
{
	public SaleManager ()
	{
	}
	
	public static bool IsSaleDay(){
		if(DateTime.Now.DayOfWeek == DayOfWeek.Saturday || DateTime.Now.DayOfWeek ==  DayOfWeek.Sunday)
			return true;
		return false;
	}
	
	public static string TimeUntilSaleEnd(){
		
		// Passing DateTime.Now.Date makes the target midnight. On Saturday at 10:00 the end is
		// Monday 00:00, which is 1 day 14 h away, shown as "1 DAY 14:00:00".
		DateTime end = SaleManager.Next(DateTime.Now.Date,DayOfWeek.Monday);
		TimeSpan timeUntilEnd = end - DateTime.Now;
		
		// Pads single digits, so 5 hours becomes "05".
		string hour = timeUntilEnd.Hours < 10 ? "0" + timeUntilEnd.Hours.ToString() : timeUntilEnd.Hours.ToString();
		string minute = timeUntilEnd.Minutes < 10 ? "0" + timeUntilEnd.Minutes.ToString() : timeUntilEnd.Minutes.ToString();
		string seconds = timeUntilEnd.Seconds < 10 ? "0" + timeUntilEnd.Seconds.ToString() : timeUntilEnd.Seconds.ToString();
		
		// The cast truncates TotalDays, so 1.9 days counts as 1 and takes the singular label.
		if((int)timeUntilEnd.TotalDays == 1)
			return ((int)timeUntilEnd.TotalDays).ToString()  + " DAY "  + hour + ":" + minute + ":" + seconds;
		
		return ((int)timeUntilEnd.TotalDays).ToString()  + " DAYS "  + hour + ":" + minute + ":" + seconds;
	}
	
	public static string TimeUntilNextSale(){
		DateTime end = SaleManager.Next(DateTime.Now.Date,DayOfWeek.Saturday);
		TimeSpan timeUntilEnd = end - DateTime.Now;
		
		string hour = timeUntilEnd.Hours < 10 ? "0" + timeUntilEnd.Hours.ToString() : timeUntilEnd.Hours.ToString();
		string minute = timeUntilEnd.Minutes < 10 ? "0" + timeUntilEnd.Minutes.ToString() : timeUntilEnd.Minutes.ToString();
		string seconds = timeUntilEnd.Seconds < 10 ? "0" + timeUntilEnd.Seconds.ToString() : timeUntilEnd.Seconds.ToString();
		
		return ((int)timeUntilEnd.TotalDays).ToString()  + " DAYS "  + hour + ":" + minute + ":" + seconds;
	}
	
	public static DateTime Next(DateTime curr,DayOfWeek dayOfWeek){
		int start = (int)curr.DayOfWeek;
		int target = (int)dayOfWeek;
		// Returns a date 1 to 7 days later, never curr itself. For example, Wednesday (3) to
		// Saturday (6) adds 3, and Saturday to Saturday adds 7.
		if (target <= start)
			target += 7;
		return curr.AddDays(target - start);
	}
	 
}
