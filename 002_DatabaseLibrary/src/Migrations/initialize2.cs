/*
 * Entity Framework migration that adds seven columns to dbo.MasterlinkSockets in Up and drops the
 * same seven in Down, so any column added to one method needs its counterpart in the other.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class initialize2 : DbMigration
    {
        public override void Up()
        {
            // Only this column and FetchSingleMeasPrDayRequest are declared non-nullable; the
            // other five allow NULL, which existing rows hold right after Up.
            AddColumn("dbo.MasterlinkSockets", "MyTempParameterNotUsed", c => c.Int(nullable: false));
            AddColumn("dbo.MasterlinkSockets", "TimeStampForLatestReceivedLoggerline", c => c.DateTime());
            AddColumn("dbo.MasterlinkSockets", "HmcCmdIndex", c => c.Int());
            AddColumn("dbo.MasterlinkSockets", "FetchSingleMeasPrDayRequest", c => c.Int(nullable: false));
            AddColumn("dbo.MasterlinkSockets", "FetchSingleMeasPrDayRequestTime", c => c.DateTime());
            AddColumn("dbo.MasterlinkSockets", "TimeShiftPeriodRequestTime", c => c.DateTime());
            AddColumn("dbo.MasterlinkSockets", "TimeShiftInSeconds", c => c.Int());
        }
        
        public override void Down()
        {
            // Dropping these columns discards any values stored in them, and running Up again
            // recreates them without that data.
            DropColumn("dbo.MasterlinkSockets", "MyTempParameterNotUsed");
            DropColumn("dbo.MasterlinkSockets", "TimeStampForLatestReceivedLoggerline");
            DropColumn("dbo.MasterlinkSockets", "HmcCmdIndex");
            DropColumn("dbo.MasterlinkSockets", "FetchSingleMeasPrDayRequest");
            DropColumn("dbo.MasterlinkSockets", "FetchSingleMeasPrDayRequestTime");
            DropColumn("dbo.MasterlinkSockets", "TimeShiftPeriodRequestTime");
            DropColumn("dbo.MasterlinkSockets", "TimeShiftInSeconds");
        }
    }
}
