/*
 * Exposes one shared StaticModel, created on first use, that any caller may read or replace.
 */
namespace CalleVex.Widget.AStore.Models
{
	public static class StaticModels
	{
		#region Properties
		private static StaticModel staticModel = new StaticModel();

		public static StaticModel StaticModel
		{
			get
			{
			    return staticModel;
			}
			set
			{
				staticModel = value;
			}
		}


		#endregion
	}
}
