/*
 * Holds one employee's income summary for a selectable, bindable list, with the detail lines kept
 * in a BindingList so grids bound to it see additions and removals. Selected raises
 * PropertyChanged on every assignment, ValorIsento only when the value changes, and the remaining
 * properties never. Dummy builds a list holding one empty employee with one empty detail line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Ixriren.HumanResources.AcertaPremiosDMR.Entities;

public class Dummy : List<RendimentoFuncionario>
{
    public Dummy()
    {
        var r = new RendimentoFuncionario();
        r.DetalhesRendimentos.Add(new DetalheRendimento());
        this.Add(r);
    }
}

[Serializable]
public class RendimentoFuncionario : INotifyPropertyChanged, ISelectable
{
    #region Fields

    private bool _selecionado;

    private double _valorIsento;

    #endregion Fields

    public event PropertyChangedEventHandler? PropertyChanged;

    [DisplayName("Detalhes")]
    [ReadOnly(true)]
    public BindingList<DetalheRendimento> DetalhesRendimentos { get; } = new BindingList<DetalheRendimento>();

    #region Properties

    [DisplayName("Selecionado")]
    public bool Selected
    {
        get { return _selecionado; }
        set
        {
            // There is no equality check here, unlike ValorIsento, so setting the same value again
            // still notifies listeners.
            _selecionado = value;
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(nameof(Selected)));
            }
        }
    }

    [DisplayName("Código")]
    [ReadOnly(true)]
    public string Codigo { get; set; }

    [DisplayName("Nome")]
    [ReadOnly(true)]
    public string Nome { get; set; }

    [DisplayName("Data de Admissão")]
    [ReadOnly(true)]
    public DateTime DataAdmissao { get; set; }

    [DisplayName("Data de Demissão")]
    [ReadOnly(true)]
    public DateTime? DataDemissao { get; set; }

    [DisplayName("Rendimento")]
    [ReadOnly(true)]
    public double Rendimento { get; set; }

    [DisplayName("Num. Meses Trabalhados")]
    [ReadOnly(true)]
    public int NumMesesTrabalhados { get; set; }


    [DisplayName("Rendimento Anual")]
    [ReadOnly(true)]
    public double RendimentoAnual { get; set; }

    [DisplayName("Valor Isento")]
    public double ValorIsento
        {
            get { return _valorIsento; }
            set
            {
                if (_valorIsento != value)
                {
                    _valorIsento = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("ValorIsento"));
                }
            }
        }

    #endregion Properties
}
