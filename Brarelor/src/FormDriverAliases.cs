using System.Windows.Forms;
using Microsoft.Win32;
using Brarelor.WELVALIX;
