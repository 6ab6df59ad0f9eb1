/*
 * Holds a single read-only code for general parameters; the PropertyChanged event is required by
 * INotifyPropertyChanged, but nothing raises it, so changes to Codigo reach no listener.
 */
using System;
using System.ComponentModel;

namespace Ixriren.HumanResources.AcertaPremiosDMR.Entities
{
    /// <summary>
    /// Classe para os parametros gerais do RHP.
    /// </summary>
    [Serializable]
    public class ParametrosRHP : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;
        #region Properties

        [DisplayName("Código")]
        [ReadOnly(true)]
        public string Codigo { get; set; }


        #endregion Properties
    }
}
