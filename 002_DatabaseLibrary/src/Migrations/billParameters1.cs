/*
 * Migration that adds a nullable SensorSerialNo string column of up to 1024 characters to
 * BillEvents; Down drops it, discarding any stored values.
 */
namespace DatabaseLibrary.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class billParameters1 : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.BillEvents", "SensorSerialNo", c => c.String(maxLength: 1024));
        }
        
        public override void Down()
        {
            DropColumn("dbo.BillEvents", "SensorSerialNo");
        }
    }
}
