/*
 * Models one income detail line of an employee as a bindable object, with display attributes that
 * name columns and mark most values read-only for components that honour them. Only ValorIsento
 * and ValorIrsAli raise PropertyChanged, and only when their value actually changes. ValorIrsAli
 * also keeps an earlier value in ValorIrsAliAntigo, which code in the same assembly may overwrite
 * directly.
 */
using System;
using System.ComponentModel;

namespace Ixriren.HumanResources.AcertaPremiosDMR.Entities
{
    /// <summary>
    /// Classe para representar um detalhe de um rendimento de um funcionario no acerto de premios.
    /// </summary>
    [Serializable]
    public class DetalheRendimento : INotifyPropertyChanged
    {
        #region Fields

        private double _valorIrsAli;
        /// <summary>
        /// Backing field for ValorIrsAliAntigo; while it is 0 the ValorIrsAli setter treats it as
        /// not yet captured.
        /// </summary>
        private double _valorIrsAliAntigo;
        private double _valorIsento;

        #endregion Fields
        public event PropertyChangedEventHandler? PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public DetalheRendimento()
        {
            // Both fields are still 0 here, so this stores 0 and leaves ValorIrsAliAntigo ready to
            // capture on the first change.
            ValorIrsAliAntigo = ValorIrsAli;
        }

        #region Properties
        [DisplayName("Código")]
        [ReadOnly(true)]
        public string Codigo { get; set; }

        [DisplayName("Nome")]
        [ReadOnly(true)]
        public string Nome { get; set; }

        [DisplayName("Mês Fiscal Referência")]
        [ReadOnly(true)]
        public int MesFiscalReferencia { get; set; }

        [DisplayName("Periodo")]
        [ReadOnly(true)]
        public int Periodo { get; set; }

        [DisplayName("Tipo Vencimento")]
        [ReadOnly(true)]
        public int TipoVencimento { get; set; }

        [Browsable(false)]
        public TipoVencimentoEnum TipoVencimentoDesc { get; set; }

        [DisplayName("Tipo Vencimento Descrição")]
        [ReadOnly(true)]
        public string TipoVencimentoDescricao
        {
            get
            {
                // The label comes from TipoVencimentoDesc alone, not from the integer
                // TipoVencimento; a value with no case here is shown as its integer text.
                return TipoVencimentoDesc switch
                {
                    TipoVencimentoEnum.Desconhecido => "Desconhecido",
                    TipoVencimentoEnum.Vencimento => "Vencimento",
                    TipoVencimentoEnum.SubsidioFerias => "Subsídio Férias",
                    TipoVencimentoEnum.SubsidioNatal => "Subsídio Natal",
                    TipoVencimentoEnum.Extraordinario => "Extraordinário",
                    _ => ((int)TipoVencimentoDesc).ToString(),
                };
            }
        }

        [DisplayName("Valor")]
        [ReadOnly(true)]
        public double Valor { get; set; }

        [DisplayName("Valor Isento")]
        public double ValorIsento
        {
            get { return _valorIsento; }
            set
            {
                if (_valorIsento != value)
                {
                    _valorIsento = value;
                    OnPropertyChanged(nameof(ValorIsento));
                }
            }
        }

        [DisplayName("Valor IRS Ali")]
        [ReadOnly(true)]
        public double ValorIrsAli
        {
            get { return _valorIrsAli; }
            set
            {
                if (_valorIrsAli != value)
                {
                    // The earlier value is captured only while ValorIrsAliAntigo is 0: from 0,
                    // setting 100 stores 0, then setting 120 stores 100, and setting 130
                    // afterwards keeps 100.
                    if (_valorIrsAliAntigo == 0)
                    {
                        _valorIrsAliAntigo = _valorIrsAli;
                    }
                    _valorIrsAli = value;
                    OnPropertyChanged(nameof(ValorIrsAli));
                }
            }
        }

        [Browsable(false)]
        public double ValorIrsAliAntigo
        {
            get { return _valorIrsAliAntigo; }

            // Assigning directly bypasses the capture rule in ValorIrsAli and raises no
            // PropertyChanged.
            internal set
            {
                _valorIrsAliAntigo = value;
            }
        }

        [Browsable(false)]
        public int NumProc { get; set; }

        [Browsable(false)]
        public int IdLinha { get; set; }

        #endregion Properties
    }
}
