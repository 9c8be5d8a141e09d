/*
 * Pairs a starting value with a step size, both stored as doubles without any validation.
 */
namespace GARDETOR.Chart 
{	
	/// <summary>
	/// Summary description for StartStep.
	/// </summary>
	public class StartStep 
	{
		private double start_;
		private double step_;
		public StartStep(double start, double step)
		{
			Start=start;
			Step=step;
		}

		public double Start
		{
			get {return start_;}
			set {start_=value;}
		}
		
		public double Step
		{
			get {return step_;}
			set {step_=value;}
		}
	}
}
