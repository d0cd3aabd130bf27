/*
 * Classifies a fluid state from pressure or temperature plus enthalpy, returning a phase code and
 * rewriting two ref outputs with the values that go with that code. Each method gets a lower bound
 * h_f and an upper bound h_g from CASRDecl calls, then compares the given enthalpy with them.
 * Above h_g gives "V_TV", below h_f gives "L_TV" or "B_T", a match with either bound to six
 * decimals gives "D_T" or "B_T", and anything between gives a fraction x. CErrorObject only holds
 * a code, message, description and source.
 */
using System;


namespace SolroVik
{
    public class CErrorObject
    {
        public CErrorObject() { }

#region Variables
		
		private int _errorCode;
		private string _message;
		private string _description;
		private string _source;

#endregion
		public int ErrorCode 
		{ 
			set	{ _errorCode = value; }
			get {return _errorCode;}
		}
		
		public string Message 
		{ 
			set	{ _message = value; }
			get {return _message;}
		}

		public string Description
		{ 
			set	{ _description = value; }
			get {return _description;}
		}
		
		public string Source
		{ 
			set	{ _source = value; }
			get {return _source;}
		}
    }

	internal class CFluidStatus
	{
		public static string PH_Status(string FluidName,
                                       double press, double enth,
                                       ref object Prop1, ref object Prop2)
		{
            double h_f = -1e35;
			double h_g = -1e35;
			double T1  = -1e35;
            double T2  = -1e35;
			double T   = -1e35;
			double d   = -1e35;
			double x   = -1e35;
            string phase = "";

			try
			{
                // T1 and T2 are read from Prop2 through dynamic, not from press, so the caller
                // must put that input in Prop2 before calling.
                CASRDecl.T_B_p(FluidName, (dynamic)Prop2, ref T1);
                CASRDecl.T_D_p(FluidName, (dynamic)Prop2, ref T2);
                CASRDecl.h_B_T(FluidName, T1, ref h_f);
                CASRDecl.h_D_T(FluidName, T2, ref h_g);
				
				if (enth > h_g)
				{
					CASRDecl.Tv_V_hp(FluidName, enth, press, ref d, ref T);
					Prop1 = d;
					Prop2 = T;
					phase = "V_TV";	
				}
				else if (enth < h_f)
				{
					// A result of 1 or more makes this branch fall back to "B_T" with T1, leaving
					// Prop2 unchanged.
					if (CASRDecl.Tv_L_hp(FluidName, enth, press, ref d, ref T) < 1)
					{
						Prop1 = d;
						Prop2 = T;
						phase = "L_TV";	
					}
					else
					{
						Prop1 = T1;
						phase = "B_T";	
					}
				}	
				else if (Math.Round((enth - h_g), 6) == 0.0)
				{
					Prop1 = T2;
					phase = "D_T";
				}	
				else if (Math.Round((enth - h_f), 6) == 0.0)
				{
					Prop1 = T1;
					phase = "B_T";
				}
				else
				{
					// With h_f = 100, h_g = 300 and enth = 250, x = 150 / 200 = 0.75.
					x = (enth - h_f) / (h_g - h_f);
					Prop1 = press;
					Prop2 = x;
					phase = "PX";
				}
                return phase;
			}
			catch 
			{
                // The phase is set last in every branch, so any exception returns an empty string.
                return phase;
			}
		}

        public static string TH_Status(string FluidName,
                                       double temp, double enth,
                                       ref object Prop1, ref object Prop2)
		{
			double h_f = -1e35;
			double h_g = -1e35;
			double P   = -1e35;
			double d   = -1e35;
			double x   = -1e35;
            string phase = "";

            // There is no try here, so exceptions from these calls reach the caller.
            CASRDecl.h_B_T(FluidName, temp, ref h_f);
            CASRDecl.h_D_T(FluidName, temp, ref h_g);
			
			if (enth > h_g)
			{
                CASRAux.pv_V_Th(FluidName, temp, enth, ref P, ref d);
				Prop1 = temp;
				Prop2 = d;
				phase = "V_TV";	
			}
			else if (enth < h_f)
			{
                if (CASRAux.pv_L_Th(FluidName, temp, enth, ref P, ref d) != 0)
				{
					Prop1 = temp;
					phase = "B_T";	
				}
				else
				{
					Prop1 = temp;
					Prop2 = d;
					phase = "L_TV";	
				}
			}	
			else if (Math.Round((enth - h_g), 6) == 0.0)
			{
				Prop1 = temp;
				phase = "D_T";
			}	
			else if (Math.Round((enth - h_f), 6) == 0.0)
			{
				Prop1 = temp;
				phase = "B_T";
			}
			else
			{
				x = (enth - h_f) / (h_g - h_f);
				Prop1 = temp;
				Prop2 = x;
				phase = "TX";
			}

			return phase;
		}
	}	
}
