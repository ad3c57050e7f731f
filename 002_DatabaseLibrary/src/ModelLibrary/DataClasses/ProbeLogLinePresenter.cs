using ModelLibrary.Interfaces;
using System;

namespace ModelLibrary.DataClasses {
  /// <summary>
  /// Presenter for client
  /// </summary>
  public class ProbeLogLinePresenter : ProbeLoglineCommon {
    /// <summary>
    /// Date of measurement
    /// </summary>
    public DateTime Date { get; set; }
    /// <summary>
    /// Local time of measurement. Only set when the constructor gets a time offset; otherwise it
    /// stays at DateTime.MinValue.
    /// </summary>
    public DateTime DateLocal { get; set; }
    /// <summary>
    /// Thickness value is valid
    /// </summary>
    public bool ThicknessIsValid { get; set; }
    /// <summary>
    /// Wall Thickness
    /// </summary>
    public double Thickness { get; set; }
    /// <summary>
    /// UAC value is valid (not used)
    /// </summary>
    public bool UacIsValid { get; set; }
    /// <summary>
    /// UAC on pipeline
    /// </summary>
    public double Uac { get; set; }
    /// <summary>
    /// IAC value is valid (not used)
    /// </summary>
    public bool IacIsValid { get; set; }
    /// <summary>
    /// IAC on pipeline
    /// </summary>
    public double Iac { get; set; }
    /// <summary>
    /// JAC value is valid (not used)
    /// </summary>
    public bool JacIsValid { get; set; }
    /// <summary>
    /// JAC on Coupon
    /// </summary>
    public double Jac { get; set; }
    /// <summary>
    /// RS value is valid
    /// </summary>
    public bool RsIsValid { get; set; }
    /// <summary>
    /// Rs value
    /// </summary>
    public double Rs { get; set; }
    /// <summary>
    /// IDC value is valid (not used)
    /// </summary>
    public bool IdcIsValid { get; set; }
    /// <summary>
    /// IDC on coupon
    /// </summary>
    public double Idc { get; set; }
    /// <summary>
    /// ION_LCS value is valid
    /// </summary>
    public bool IOnLcsIsValid { get; set; }
    /// <summary>
    /// ION_LCS on coupon
    /// </summary>
    public double IOnLcs { get; set; }
    /// <summary>
    /// IOFF_LCS value is valid
    /// </summary>
    public bool IOffLcsIsValid { get; set; }
    /// <summary>
    /// IOFF_LCS on coupon
    /// </summary>
    public double IOffLcs { get; set; }
    /// <summary>
    /// VON_LCS value is valid
    /// </summary>
    public bool VonLcsIsValid { get; set; }
    /// <summary>
    /// VON_LCS on coupon
    /// </summary>
    public double VonLcs { get; set; }
    /// <summary>
    /// VOFF_LCS value is valid
    /// </summary>
    public bool VoffLcsIsValid { get; set; }
    /// <summary>
    /// VOFF_LCS on coupon
    /// </summary>
    public double VoffLcs { get; set; }
    /// <summary>
    /// JDC value is valid
    /// </summary>
    public bool JdcIsValid { get; set; }
    /// <summary>
    /// JDC at coupon
    /// </summary>
    public double Jdc { get; set; }
    /// <summary>
    /// ILCS value is valid
    /// </summary>
    public bool IlcsIsValid { get; set; }
    /// <summary>
    /// ILCS on coupon
    /// </summary>
    public double Ilcs { get; set; }
    /// <summary>
    /// ILCS_AC value is valid
    /// </summary>
    public bool IlcsAcIsValid { get; set; }
    /// <summary>
    /// ILCS_AC on coupon
    /// </summary>
    public double IlcsAc { get; set; }
    /// <summary>
    /// ULCS_DC value is valid
    /// </summary>
    public bool ULcsDcIsValid { get; set; }
    /// <summary>
    /// ULCS_DC on coupon
    /// </summary>
    public double ULcsDc { get; set; }
    /// <summary>
    /// ULCS_AC value is valid
    /// </summary>
    public bool ULcsAcIsValid { get; set; }
    /// <summary>
    /// ULCS_AC on coupon
    /// </summary>
    public double ULcsAc { get; set; }
    /// <summary>
    /// Edc value is valid
    /// </summary>
    public bool EdcIsValid { get; set; }
    /// <summary>
    /// Edc Potential between pipe and coupon
    /// </summary>
    public double Edc { get; set; }
    /// <summary>
    /// Eoff value of Coupon is valid
    /// </summary>
    public bool EoffCouponIsValid { get; set; }
    /// <summary>
    /// Eoff of Coupon in mV, Off potential
    /// </summary>
    public double EoffCoupon { get; set; }
    /// <summary>
    /// Eoff value of structure is valid
    /// </summary>
    public bool EoffStructureIsValid { get; set; }
    /// <summary>
    /// Eoff in mV at structure, Off potential
    /// </summary>
    public double EoffStructure { get; set; }
    /// <summary>
    /// Rr value is valid
    /// </summary>
    public bool RrIsValid { get; set; }
    /// <summary>
    /// Rr
    /// </summary>
    public double Rr { get; set; }
    /// <summary>
    /// Rc value is valid
    /// </summary>
    public bool RcIsValid { get; set; }
    /// <summary>
    /// Rc
    /// </summary>
    public double Rc { get; set; }
    /// <summary>
    /// Rsys value is valid
    /// </summary>
    public bool RSysIsValid { get; set; }
    /// <summary>
    /// Rsys
    /// </summary>
    public double RSys { get; set; }
    /// <summary>
    /// ICAT_DC value is valid
    /// </summary>
    public bool IcatDcIsValid { get; set; }
    /// <summary>
    /// ICAT_DC
    /// </summary>
    public double IcatDc { get; set; }
    /// <summary>
    /// ICAT_AC value is valid
    /// </summary>
    public bool IcatAcIsValid { get; set; }
    /// <summary>
    /// ICAT_AC
    /// </summary>
    public double IcatAc { get; set; }
    /// <summary>
    /// VTR_DC value is valid
    /// </summary>
    public bool VtrDcIsValid { get; set; }
    /// <summary>
    /// VTR_DC
    /// </summary>
    public double VtrDc { get; set; }
    /// <summary>
    /// VTR_AC value is valid
    /// </summary>
    public bool VtrAcIsValid { get; set; }
    /// <summary>
    /// VTR_AC
    /// </summary>
    public double VtrAc { get; set; }
    /// <summary>
    /// VSHUNT_DC value is valid
    /// </summary>
    public bool VshuntDcIsValid { get; set; }
    /// <summary>
    /// VSHUNT_DC
    /// </summary>
    public double VshuntDc { get; set; }
    /// <summary>
    /// VSHUNT_AC value is valid
    /// </summary>
    public bool VshuntAcIsValid { get; set; }
    /// <summary>
    /// VSHUNT_AC
    /// </summary>
    public double VshuntAc { get; set; }
    /// <summary>
    /// IGA_DC value is valid
    /// </summary>
    public bool IGaDcIsValid { get; set; }
    /// <summary>
    /// IGA_DC
    /// </summary>
    public double IGaDc { get; set; }
    /// <summary>
    /// IGA_AC value is valid
    /// </summary>
    public bool IGaAcIsValid { get; set; }
    /// <summary>
    /// IGA_AC
    /// </summary>
    public double IGaAc { get; set; }
    /// <summary>
    /// VGASHUNT_DC value is valid
    /// </summary>
    public bool VGashuntDcIsValid { get; set; }
    /// <summary>
    /// VGASHUNT_DC
    /// </summary>
    public double VGashuntDc { get; set; }
    /// <summary>
    /// VGASHUNT_AC value is valid
    /// </summary>
    public bool VGashuntAcIsValid { get; set; }
    /// <summary>
    /// VGASHUNT_AC
    /// </summary>
    public double VGashuntAc { get; set; }
    /// <summary>
    /// RS_GA value is valid
    /// </summary>
    public bool RsGaIsValid { get; set; }
    /// <summary>
    /// RS_GA
    /// </summary>
    public double RsGa { get; set; }
    /// <summary>
    /// EIR_FREE value is valid
    /// </summary>
    public bool EirFreeValid { get; set; }
    /// <summary>
    /// Eir free potential between pipe and coupon.
    /// </summary>
    public double EirFree { get; set; }
    /// <summary>
    /// VCORR value is valid (not used)
    /// </summary>
    public bool VcorrIsValid { get; set; }
    /// <summary>
    /// Corrosion Potential in mV between Pipeline and coupon.
    /// </summary>
    public double Vcorr { get; set; }
    /// <summary>
    /// UAC_FOREIGN value is valid
    /// </summary>
    public bool UacForeignIsValid { get; set; }
    /// <summary>
    /// UAC_FOREIGN in mV (AC Voltage or IR Potential at Isolating Joint foreign side)
    /// </summary>
    public double UacForeign { get; set; }
    /// <summary>
    /// EDC_FOREIGN value is valid
    /// </summary>
    public bool EdcForeignIsValid { get; set; }
    /// <summary>
    /// EDC_FOREIGN in mV (IR Free On Potential at Isolating Joint foreign side)
    /// </summary>
    public double EdcForeign { get; set; }
    /// <summary>
    /// isolation_joint_ok value
    /// </summary>
    public bool IsolationJointOkIsValid { get; set; }
    /// <summary>
    /// isolation_joint_ok 0 T sect isolating joint violation or 1 T sect isolating joint OK (Not in use)
    /// </summary>
    public bool IsolationJointOk { get; set; }
    /// <summary>
    /// I_AC_IJ value is valid
    /// </summary>
    public bool IAcIjIsValid { get; set; }
    /// <summary>
    /// I_AC_IJ current (AC, mAAC) at Isolating Joint
    /// </summary>
    public double IAcIj { get; set; }
    /// <summary>
    /// I_DC_IJ value is valid
    /// </summary>
    public bool IdcIjIsValid { get; set; }
    /// <summary>
    /// I_DC_IJ current (DC mADC) at Isolating Joint
    /// </summary>
    public double IdcIj { get; set; }
    /// <summary>
    /// UAC_CA_FOREIGN value is valid
    /// </summary>
    public bool UacCaForeignIsValid { get; set; }
    /// <summary>
    /// UAC_CA_FOREIGN in mV(AC Voltage or IR Potential at Casing foreign side)
    /// </summary>
    public double UacCaForeign { get; set; }
    /// <summary>
    /// EDC_CA_FOREIGN value is valid
    /// </summary>
    public bool EdcCaForeignIsValid { get; set; }
    /// <summary>
    /// EDC_CA_FOREIGN in mV (IR Free On Potential at Casing foreign side)
    /// </summary>
    public double EdcCaForeign { get; set; }
    /// <summary>
    /// EoffCaForeign value is valid
    /// </summary>
    public bool EoffCaForeignIsValid { get; set; }
    /// <summary>
    /// EOFF_CA_FORIGN in mV (Off Potential at Casing foreign side)
    /// </summary>
    public double EoffCaForeign { get; set; }
    /// <summary>
    /// casing_OK_IsValid
    /// </summary>
    public bool CasingOkIsValid { get; set; }
    /// <summary>
    /// casing_ok 0 Casing Indeterminate, 1 Casing OK(Direct), 2 Casing Ok(Coating Free), 3 Casing Shorted
    /// </summary>
    public bool CasingOk { get; set; }
    /// <summary>
    /// Battery is valid
    /// </summary>
    public bool BatteryIsValid { get; set; }
    /// <summary>
    /// Battery in mV
    /// </summary>
    public double Battery { get; set; }
    /// <summary>
    /// Temperature is valid
    /// </summary>
    public bool TempIsValid { get; set; }
    /// <summary>
    /// Temperature inside logger in C
    /// </summary>
    public double Temp { get; set; }
    /// <summary>
    /// Indicates if the temperature at the coupon is valid or not
    /// </summary>
    public bool TempCouponIsValid { get; set; }
    /// <summary>
    /// Temperature at the coupon
    /// </summary>
    public double CouponTemp { get; set; }
    /// <summary>
    /// Type of measurement
    /// </summary>
    public string MeasurementType { get; set; }

    /// <summary>
    /// Latitude is valid
    /// </summary>
    public bool LatitudeIsValid { get; set; }
    /// <summary>
    /// Latitude
    /// </summary>
    public double Latitude { get; set; }
    /// <summary>
    /// Longitude is valid
    /// </summary>
    public bool LongitudeIsValid { get; set; }
    /// <summary>
    /// Longitude
    /// </summary>
    public double Longitude { get; set; }

    /// <summary>
    /// CTOR
    /// </summary>
    public ProbeLogLinePresenter() {
    }

    /// <summary>
    /// CTOR
    /// </summary>
    /// <param name="pll"></param>
    /// <param name="localTimeSpan"></param>
    public ProbeLogLinePresenter(ILoggerline pll, TimeSpan? localTimeSpan = null) {
      // Date keeps the received time exactly as the loggerline holds it. DateLocal adds the offset
      // to it, so with an offset of +02:00, a received time of 10:00 gives 12:00.
      Date = pll.ReceivedTime;
      if (localTimeSpan.HasValue == true) {
        DateLocal = pll.ReceivedTime + localTimeSpan.Value;
      }
      // Each reading follows the same rule. The flag is true only when the loggerline value is
      // non-null, and a null value is stored as 0. Clients must check the flag first, because a
      // stored 0 can mean either a real zero or a missing reading.
      ThicknessIsValid = (null != pll.Thickness);
      Thickness = (null != pll.Thickness) ? pll.Thickness.Value : 0;

      UacIsValid = (null != pll.Uac);
      Uac = (null != pll.Uac) ? pll.Uac.Value : 0;

      IacIsValid = (null != pll.Iac);
      Iac = (null != pll.Iac) ? pll.Iac.Value : 0;

      JacIsValid = (null != pll.Jac);
      Jac = (null != pll.Jac) ? pll.Jac.Value : 0;

      RsIsValid = (null != pll.Rs);
      Rs = (null != pll.Rs) ? pll.Rs.Value : 0;

      IdcIsValid = (null != pll.Idc);
      Idc = (null != pll.Idc) ? pll.Idc.Value : 0;

      // The source property names differ in case from the presenter names here (ILcs becomes Ilcs,
      // IonLcs becomes IOnLcs). Keep these pairs matched when renaming.
      IlcsIsValid = (null != pll.ILcs);
      Ilcs = (null != pll.ILcs) ? pll.ILcs.Value : 0;

      IlcsAcIsValid = (null != pll.ILcsAc);
      IlcsAc = (null != pll.ILcsAc) ? pll.ILcsAc.Value : 0;

      ULcsDcIsValid = (null != pll.ULcsDc);
      ULcsDc = (null != pll.ULcsDc) ? pll.ULcsDc.Value : 0;

      ULcsAcIsValid = (null != pll.ULcsAc);
      ULcsAc = (null != pll.ULcsAc) ? pll.ULcsAc.Value : 0;

      IOnLcsIsValid = (null != pll.IonLcs);
      IOnLcs = (null != pll.IonLcs) ? pll.IonLcs.Value : 0;

      IOffLcsIsValid = (null != pll.IoffLcs);
      IOffLcs = (null != pll.IoffLcs) ? pll.IoffLcs.Value : 0;

      VonLcsIsValid = (null != pll.VonLcs);
      VonLcs = (null != pll.VonLcs) ? pll.VonLcs.Value : 0;

      VoffLcsIsValid = (null != pll.VoffLcs);
      VoffLcs = (null != pll.VoffLcs) ? pll.VoffLcs.Value : 0;

      JdcIsValid = (null != pll.Jdc);
      Jdc = (null != pll.Jdc) ? pll.Jdc.Value : 0;

      EdcIsValid = (null != pll.Edc);
      Edc = (null != pll.Edc) ? pll.Edc.Value : 0;

      // The loggerline's Eoff maps to the coupon's off potential. EoffStructure is a separate
      // source value.
      EoffCouponIsValid = (null != pll.Eoff);
      EoffCoupon = (null != pll.Eoff) ? pll.Eoff.Value : 0;

      EoffStructureIsValid = (null != pll.EoffStructure);
      EoffStructure = (null != pll.EoffStructure) ? pll.EoffStructure.Value : 0;

      RrIsValid = (null != pll.Rr);
      Rr = (null != pll.Rr) ? pll.Rr.Value : 0;

      RcIsValid = (null != pll.Rc);
      Rc = (null != pll.Rc) ? pll.Rc.Value : 0;

      RSysIsValid = (null != pll.RSys);
      RSys = (null != pll.RSys) ? pll.RSys.Value : 0;

      IcatDcIsValid = (null != pll.IcatDc);
      IcatDc = (null != pll.IcatDc) ? pll.IcatDc.Value : 0;

      IcatAcIsValid = (null != pll.IcatAc);
      IcatAc = (null != pll.IcatAc) ? pll.IcatAc.Value : 0;

      VtrDcIsValid = (null != pll.VtrDc);
      VtrDc = (null != pll.VtrDc) ? pll.VtrDc.Value : 0;

      VtrAcIsValid = (null != pll.VtrAc);
      VtrAc = (null != pll.VtrAc) ? pll.VtrAc.Value : 0;

      VshuntDcIsValid = (null != pll.VshuntDc);
      VshuntDc = (null != pll.VshuntDc) ? pll.VshuntDc.Value : 0;

      VshuntAcIsValid = (null != pll.VshuntAc);
      VshuntAc = (null != pll.VshuntAc) ? pll.VshuntAc.Value : 0;

      RsGaIsValid = (null != pll.RsGa);
      RsGa = (null != pll.RsGa) ? pll.RsGa.Value : 0;

      IGaDcIsValid = (null != pll.IGaDc);
      IGaDc = (null != pll.IGaDc) ? pll.IGaDc.Value : 0;

      IGaAcIsValid = (null != pll.IGaAc);
      IGaAc = (null != pll.IGaAc) ? pll.IGaAc.Value : 0;

      VGashuntDcIsValid = (null != pll.VGashuntDc);
      VGashuntDc = (null != pll.VGashuntDc) ? pll.VGashuntDc.Value : 0;

      VGashuntAcIsValid = (null != pll.VGashuntAc);
      VGashuntAc = (null != pll.VGashuntAc) ? pll.VGashuntAc.Value : 0;

      // EirFree is derived, not read from the loggerline. It is computed only when Edc, Jdc and Rs
      // are all present. Otherwise it stays 0 with the flag false. This must run after those three
      // flags are set above.
      EirFreeValid = (EdcIsValid == true && JdcIsValid == true && RsIsValid == true);
      if (EirFreeValid == true) {
        // Example: Edc = -900, Jdc = 2, Rs = 50 gives EirFree = -900 - 2*50 = -1000. The units of
        // the result follow whatever units the loggerline uses for these three values.
        EirFree = Edc - Jdc * Rs;
      }

      // Vcorr is never taken from the loggerline. It is always reported as invalid with the value
      // 0.
      VcorrIsValid = false;
      Vcorr = 0;

      // WarningAsInt is passed through as-is, with no validity flag.
      WarningAsInt = pll.Warning;

      // The battery reading comes from the loggerline's Power value.
      BatteryIsValid = (null != pll.Power);
      Battery = (null != pll.Power) ? pll.Power.Value : 0;

      TempIsValid = (null != pll.Temperature);
      Temp = (null != pll.Temperature) ? pll.Temperature.Value : 0;

      // Unlike the other readings, a coupon temperature of exactly 0 is treated as invalid. The
      // value itself is still copied, so CouponTemp can be 0 while its flag is false.
      TempCouponIsValid = (null != pll.TempCoupon && pll.TempCoupon != 0);
      CouponTemp = (null != pll.TempCoupon) ? pll.TempCoupon.Value : 0;

      UacForeignIsValid = (null != pll.UacForeign);
      UacForeign = (null != pll.UacForeign) ? pll.UacForeign.Value : 0;

      EdcForeignIsValid = (null != pll.EdcForeign);
      EdcForeign = (null != pll.EdcForeign) ? pll.EdcForeign.Value : 0;

      IsolationJointOkIsValid = (null != pll.IsolationJointOk);
      // For the bool readings, false stands for both a missing value and a real false.
      // IsolationJointOkIsValid tells the two apart.
      IsolationJointOk = (null != pll.IsolationJointOk) ? pll.IsolationJointOk.Value : false;

      IAcIjIsValid = (null != pll.IAcIj);
      IAcIj = (null != pll.IAcIj) ? pll.IAcIj.Value : 0;

      IdcIjIsValid = (null != pll.IDcIj);
      IdcIj = (null != pll.IDcIj) ? pll.IDcIj.Value : 0;

      UacCaForeignIsValid = (null != pll.UacCaForeign);
      UacCaForeign = (null != pll.UacCaForeign) ? pll.UacCaForeign.Value : 0;

      EdcCaForeignIsValid = (null != pll.EdcCaForeign);
      EdcCaForeign = (null != pll.EdcCaForeign) ? pll.EdcCaForeign.Value : 0;

      EoffCaForeignIsValid = (null != pll.EoffCaForeign);
      EoffCaForeign = (null != pll.EoffCaForeign) ? pll.EoffCaForeign.Value : 0;

      CasingOkIsValid = (null != pll.CasingOk);
      // CasingOk is a bool, so only the null check and true/false come across from the loggerline.
      CasingOk = (null != pll.CasingOk) ? pll.CasingOk.Value : false;

      LatitudeIsValid = (null != pll.Latitude);
      Latitude = (null != pll.Latitude) ? pll.Latitude.Value : 0;

      LongitudeIsValid = (null != pll.Longitude);
      Longitude = (null != pll.Longitude) ? pll.Longitude.Value : 0;

      // This records the enum name of the measurement type as a string. It assumes
      // MeasurementTypes is non-null for a loggerline.
      MeasurementType = pll.MeasurementTypes.ToString();
    }
  }
}
