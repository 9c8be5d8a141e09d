/*
 * Groups a form with the scan button, result grid and status label as one serializable value.
 */
namespace GARDETOR.Financial.Reader
{
    using GARDETOR.UI.Component;
    using System;
    using System.Windows.Forms;

    [Serializable]
    internal struct ThreadUIres
    {
        public Form form;
        public Button ScanButton;
        public DataGridViewEx ResultGridView;
        public Label Status;
    }
}
