using System.Collections.Generic;
using System.Linq;
using System.IO;
using Brarelor.WELVALIX;
using Xunit;

namespace Brarelor.Tests
{
	public class MainFormTests
	{
		[Fact]
		public void StartRegistersTheMainWindowsListsInDB()
		{
			TestApp.Init();
			using (MainForm form = new MainForm())
			{
				Assert.Contains(form.listBoxTracks, DB.listBoxesTracks);
				Assert.Contains(form.listBoxCars, DB.listBoxesCars);
				Assert.Contains(form.listBoxDrivers, DB.listBoxesDrivers);
				Assert.Contains(form.comboBoxFilterSim, DB.comboboxesSimulators);
				Assert.Contains(Driver.anyDriver, form.listBoxDrivers.Items.Cast<object>());
			}
		}
	}
}
