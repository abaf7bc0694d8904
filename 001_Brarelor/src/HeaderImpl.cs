using SourceGrid.Cells.Views;
