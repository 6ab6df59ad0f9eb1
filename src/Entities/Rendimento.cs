/*
 * Describes an income type by its code, code description, description and type text, all marked
 * read-only for display. It implements INotifyPropertyChanged but never raises PropertyChanged, so
 * bound views do not see later changes to these auto-properties.
 */
using System;
using System.ComponentModel;

namespace Ixriren.HumanResources.AcertaPremiosDMR.Entities
{
    /// <summary>
    /// Classe para representar um rendimento de um funcionario no acerto de premios.
    /// </summary>
    [Serializable]
    public class Rendimento : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;
        #region Properties

        [DisplayName("Codigo")]
        [ReadOnly(true)]
        public string Codigo { get; set; }

        [DisplayName("Código Descrição")]
        [ReadOnly(true)]
        public string CodigoDescricao { get; set; }

        [DisplayName("Descrição")]
        [ReadOnly(true)]
        public string Descricao { get; set; }

        [DisplayName("Tipo Rendimento")]
        [ReadOnly(true)]
        public string TipoRendimento { get; set; }

        #endregion Properties
    }
}
