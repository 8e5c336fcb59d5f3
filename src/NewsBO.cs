/*
 * One gang news item; NewsViewHandler shows its NewsText followed by EventBefore.
 */
using System;

public class NewsBO
{
    public int NewsId;
    public double EventBeforeMinutes;
    public DateTime EventDate;
    public string EventBefore;
    public string NewsText;
}
