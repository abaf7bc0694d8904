using System.Windows.Forms;
