using System.Windows.Forms;
using Brarelor.WELVALIX;
