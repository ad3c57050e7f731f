/*
 * Data holder describing a unit: name, activation date, SIM service number, satellite flag, sensor
 * tag and subsensor types, and flags about data origin.
 */
using ModelLibrary.Interfaces;
using System;

namespace DatabaseLibrary.DataClasses
{
    public class UnitInfoFromDb
    {

        public string Name { get; set; }

        public DateTime? ActivationDate { get; set; }
        public string SimServiceNumber { get; set; }
        public bool IsUsedForSatelliteCon { get; set; }

        public bool IsDataFromDB { get; set; }


        public SensorTagType MySensorTagType { get; set; }

        public SubSensorType MySubsensorType { get; set; }

        public bool TheSensorDoesNotHaveData { get; set; }


    }
}
