/*
 * Shared state passed around the application: the owner window, a new Parameters object, an
 * EngineV10 engine, the bindable RendimentoFuncionario rows, the selected Rendimento list, a
 * processing year and a remuneration code string.
 */
using Ixriren.HumanResources.AcertaPremiosDMR.Engines;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Ixriren.HumanResources.AcertaPremiosDMR.Entities;

namespace Ixriren.HumanResources.AcertaPremiosDMR
{
    internal class Context
    {
        public Context(IWin32Window parentWindow) : base()
        {
            Parameters = new Parameters();
            ParentWindow = parentWindow;
        }

        public Parameters Parameters { get; set; }

        public IWin32Window ParentWindow { get; }

        /// <summary>
        /// This is initialised once per Context and has no setter, so every holder of the same
        /// context uses one engine instance.
        /// </summary>
        public EngineBase Engine { get; } = new EngineV10();

        /// <summary>
        /// BindingList raises change events, so bound controls refresh when rows change; it stays
        /// null until assigned.
        /// </summary>
        public BindingList<RendimentoFuncionario> RendimentosDoFuncionarios { get; set; }
        public List<Rendimento> TiposDeRendimentosAnuaisSelecionados { get; set; }

        public int AnoProcessamento { get; set; } = 2025;

        public string CodigoRemuneracaoPremio { get; set;}
    }
}
