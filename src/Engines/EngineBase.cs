/*
 * Defines the base for ERP engine adapters. Each concrete engine must supply a country key and a
 * raw query method, and overrides whichever virtual operations its ERP supports. The base holds
 * the login credentials, the platform and engine handles, and the product and instance chosen
 * through Initialize. Most virtual methods here send a start and end progress event and then
 * return an empty list, false or null, or throw NotSupportedException. Query results are turned
 * into entities in two ways: GetEntityData runs the query on Motor with a caller-supplied row
 * mapper, and GetData<T> runs the abstract GetData and maps each row by reflection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading.Tasks;
using Ixriren.HumanResources.AcertaPremiosDMR.Entities;
using Ixriren.HumanResources.AcertaPremiosDMR.Helpers;
using ErpBS100;
using StdPlatBS100;

namespace Ixriren.HumanResources.AcertaPremiosDMR.Engines
{
    internal abstract class EngineBase
    {
        #region abstract methods
        /// <summary>
        /// Each concrete engine returns its own key, and the base class never calls it.
        /// </summary>
        public abstract string GetCountryKey();

        /// <summary>
        /// Runs the query for the given company and returns the raw table. GetData&lt;T&gt; reads
        /// its Rows directly, so an override must not return null.
        /// </summary>
        public abstract DataTable GetData(Company company, string query);

        #endregion

        #region Properties
        public string UserName { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// The setter is internal, so only code in this assembly can assign the platform handle.
        /// </summary>
        public StdPlatBS100.StdPlatBS Plataforma { get; internal set; }
        /// <summary>
        /// Must be assigned before GetEntityData runs, because that method calls ConsultaDataTable
        /// on it with no null check.
        /// </summary>
        public ErpBS100.ErpBS Motor { get; internal set; }

        /// <summary>
        /// Set only by Initialize, and stays null until that runs.
        /// </summary>
        public DtoProduct Product { get; private set; }

        public string Instance { get; private set; }

        #endregion

        #region Methods
        /// <summary>
        /// Here progress is optional and is invoked with the null-conditional operator. The default
        /// ignores the product and returns an empty list after the 0 and 100 events.
        /// </summary>
        public virtual IEnumerable<string> GetInstances(DtoProduct product, ProgressChangedEventHandler progress = null)
        {
            progress?.Invoke(null, new ProgressChangedEventArgs(0, "A obter produtos..."));
            var result = new List<string>();
            progress?.Invoke(null, new ProgressChangedEventArgs(100, "Processo concluído."));
            return result;
        }

        public virtual List<DtoProduct> GetSupportedProducts(ProgressChangedEventHandler progress = null)
        {
            progress?.Invoke(null, new ProgressChangedEventArgs(0, "A obter produtos..."));
            var result = new List<DtoProduct>();
            progress?.Invoke(null, new ProgressChangedEventArgs(100, "Processo concluído."));
            return result;
        }

        /// <summary>
        /// Stores both values and always reports success. An override that does not call this base
        /// method leaves Product and Instance unset.
        /// </summary>
        public virtual bool Initialize(DtoProduct product, string instance)
        {
            Product = product;
            Instance = instance;
            return true;
        }

        /// <summary>
        /// Progress is required here because it is invoked with no null check. The default reports
        /// the start and then always throws, so an engine that supports login must override this.
        /// </summary>
        public virtual ErpUser ValidateLogin(string user, string pwd, bool WinAuth, ProgressChangedEventHandler progress)
        {
            progress.Invoke(null, new ProgressChangedEventArgs(0, "A autenticar..."));
            throw new NotSupportedException("Operação não suportada por este motor do ERP.");
        }

        public virtual bool IsUsingIxrirenId()
        {
            return false;
        }

        /// <summary>
        /// Returns a completed task with a null result, so callers must handle null when no ID
        /// login is available.
        /// </summary>
        public virtual async Task<IxrirenUserData> GetIxrirenIdLogin()
        {
            return null;
        }

        public virtual bool HasRequiredLicense(string empresa, ProgressChangedEventHandler progress)
        {
            return false;
        }

        /// <summary>
        /// Both progress events fire one after the other, and the result is always false unless an
        /// engine overrides this.
        /// </summary>
        public virtual bool UserHasRequiredPermissions(string user, string empresa, ProgressChangedEventHandler progress)
        {
            progress.Invoke(null, new ProgressChangedEventArgs(0, "A obter premissões necessárias..."));
            var result = false;
            progress.Invoke(null, new ProgressChangedEventArgs(100, "Premissões obtidas."));
            return result;
        }
        /// <summary>
        /// Obtem as empresas
        /// </summary>
        /// <param name="progress"></param>
        /// <returns></returns>
        public virtual BindingList<Company> ObterEmpresas(ProgressChangedEventHandler progress)
        {
            progress.Invoke(null, new ProgressChangedEventArgs(0, "A obter empresas..."));
            BindingList<Company> result = new BindingList<Company>();

            progress.Invoke(null, new ProgressChangedEventArgs(100, "Autenticação concluída."));
            return result;
        }
        /// <summary>
        /// Metodo que define se a Empresa é publica
        /// </summary>
        /// <returns></returns>
        public virtual bool IsPublicSector()
        {
            return false;
        }
        
        /// <summary>
        /// Reports only the start event, with no completion event, and accepts any company.
        /// </summary>
        public virtual bool IsVersionValid(string company, ProgressChangedEventHandler progress)
        {
            progress.Invoke(null, new ProgressChangedEventArgs(0, "A obter versão..."));          
            return true;
        }

        public virtual Version GetValidationVersion(ProgressChangedEventHandler progress)
        {
            progress.Invoke(null, new ProgressChangedEventArgs(0, "A obter validação versão..."));
                        
            // A parameterless Version is 0.0, the lowest value a version comparison can give.
            return new Version();
        }

        /// <summary>
        /// Devolve a lista de dados como BindingList a partir de uma query
        /// </summary>
        /// <param name="mapper">Funcção que que mapeia a linha atual do Datatable na Entidade</param>
        /// <param name="query">O Select a ser executado</param>
        /// <param name="progressDispatcher">Notifica o Higher Layer do progresso</param>
        /// <param name="cancelEventArgs">Permite ao Higher Layer cancelar a operação </param>
        /// <returns></returns>
        public virtual BindingList<T> GetEntityData<T>(Func<DataRow, T> mapper, string query, ProgressChangedEventHandler progressDispatcher, CancelEventArgs cancelEventArgs)
        {
            var results = new BindingList<T>();

            // The whole result set is loaded into memory before any row is mapped, so progress
            // covers only the mapping step.
            var datatable = Motor.ConsultaDataTable(query);
            var total = datatable.Rows.Count;
            var current = 0;
            // An empty result sends no progress event at all and returns an empty list.
            if (total > 0)
            {
                foreach (DataRow row in datatable.Rows)
                {
                    results.Add(mapper(row));
                    current++;

                    //Notifica o progresso da operação
                    if (progressDispatcher != null)
                    {
                        // The percentage follows the row count. With 3 rows, (100/3)*1 = 33.33
                        // converts to 33, 66.67 converts to 67, and the last row gives exactly
                        // 100. Unlike the other methods, this one passes itself as the sender.
                        progressDispatcher(this, new ProgressChangedEventArgs(Convert.ToInt32((100d / total) * current), string.Empty));
                    }
                    //Da a hipotese ao utilizador de cancelar a operação
                    if (cancelEventArgs != null && cancelEventArgs.Cancel)
                    {
                        throw new OperationCanceledException();
                    }
                }
            }
            return results;
        }

        /// <summary>
        ///     Faz a conversão entre tipos que implementem IConvertible que não definam o operador de conversão
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="value"></param>
        /// <returns></returns>
        internal static T SafeType<T>(object value)
        {
            // Null, DBNull and blank strings all become default(T). For example, SafeType<int>("
            // ") gives 0 and SafeType<int?>(DBNull.Value) gives null.
            if (DBNull.Value.Equals(value) || ((value == null) ||
                                               ((value is string s) && string.IsNullOrWhiteSpace(s))))
            {
                return default(T);
            }
            Type t = typeof(T);


            // Convert nullable types
            t = Nullable.GetUnderlyingType(t) ?? t;

            if (t == typeof(short))
                value = Convert.ToInt16(value);
            else if (t == typeof(int))
                value = Convert.ToInt32(value);
            else if (t == typeof(float))
                value = Convert.ToSingle(value);
            else if (t == typeof(double))
                value = Convert.ToDouble(value);
            else if (t == typeof(DateTime))
                value = Convert.ToDateTime(value);
            else if (t == typeof(string))
                value = Convert.ToString(value);
            else if (t == typeof(decimal))
                value = Convert.ToDecimal(value);
            else if (t == typeof(byte))
                value = Convert.ToByte(value);
            else if (t == typeof(bool))
                value = Convert.ToBoolean(value);
            //are we just dealing with enums, pretty common do it all really
            else if (t.IsEnum)
                value = SafeType<int>(value);

            // A type not listed above, such as long, is not converted. In that case the cast
            // succeeds only if the value already has exactly that type.
            return (T)value;
        }

        public virtual IEnumerable<RendimentoFuncionario> ObtemListaRendimentosDosFuncionarios(Company company, string codMovs, int ano, ProgressChangedEventHandler progress)
        {
            progress.Invoke(null, new ProgressChangedEventArgs(0, "A obter lista rendimentos funcionários..."));
            var result = new List<RendimentoFuncionario>();
            progress.Invoke(null, new ProgressChangedEventArgs(100, "Concluído."));
            return result;
        }

        public virtual IEnumerable<DetalheRendimento> ObtemListaDetalhesRendimentosDosFuncionarios(Company company, string codMov, int ano, ProgressChangedEventHandler progress)
        {
            progress.Invoke(null, new ProgressChangedEventArgs(0, "A obter lista detalhes rendimentos funcionários..."));
            var result = new List<DetalheRendimento>();
            progress.Invoke(null, new ProgressChangedEventArgs(100, "Concluído."));
            return result;
        }

        public virtual IEnumerable<Rendimento> ObtemRendimentos(Company company, ProgressChangedEventHandler progress)
        {
            progress.Invoke(null, new ProgressChangedEventArgs(0, "A obter rendimentos..."));
            var result = new List<Rendimento>();
            progress.Invoke(null, new ProgressChangedEventArgs(100, "Concluído."));
            return result;
        }

        public virtual IEnumerable<ParametrosRHP> ObtemParametrosRHP(Company company, ProgressChangedEventHandler progress)
        {
            progress.Invoke(null, new ProgressChangedEventArgs(0, "A obter parametros RHP..."));
            var result = new List<ParametrosRHP>();
            progress.Invoke(null, new ProgressChangedEventArgs(100, "Concluído."));
            return result;
        }

        public virtual void CriaQueryUpdate(System.Text.StringBuilder stringBuilder, int numProc, int idLinha, double novoValor, int percentagemProgress, ProgressChangedEventHandler progress)
        {
            throw new NotSupportedException("Operação não suportada por este motor do ERP.");
        }

        public virtual bool AtualizaValorIrsAli(Company company, System.Text.StringBuilder stringBuilder, int percentagemProgress, ProgressChangedEventHandler progress)
        {
            throw new NotSupportedException("Operação não suportada por este motor do ERP.");
        }
        #endregion


        /// <summary>
        /// Matches each column to a public instance property of the same name, ignoring case.
        /// Columns with no matching property are skipped, and properties with no matching column
        /// keep their constructor defaults.
        /// </summary>
        public static T ConvertToEntity<T>(DataRow tableRow) where T : new()
        {
            Type objectType = typeof(T);
            T item = new T(); 

            foreach (DataColumn column in tableRow.Table.Columns)
            {
                string columnName = column.ColumnName;
                System.Reflection.PropertyInfo property = objectType.GetProperty(columnName.ToLower(), System.Reflection.BindingFlags.IgnoreCase | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public);

                if (property != null)
                {
                    object value = tableRow[columnName];

                    // For a nullable property, DBNull becomes null and any other value is
                    // converted to the underlying type. For example, a decimal 12.0 into an int?
                    // property gives Convert.ChangeType(12.0m, typeof(int)), which is 12.
                    if (Nullable.GetUnderlyingType(property.PropertyType) != null)
                    {
                        // Se a propriedade for nullable, converter manualmente
                        if (value is DBNull)
                        {
                            value = null; // Definir como null se for DBNull
                        }
                        else
                        {
                            // Converter o valor para o tipo subjacente
                            value = Convert.ChangeType(value, Nullable.GetUnderlyingType(property.PropertyType));
                        }
                    }
                    else
                    {
                        // Não é nullable, converter normalmente
                        value = Convert.ChangeType(value, property.PropertyType);
                    }

                    // Definir o valor na propriedade
                    property.SetValue(item, value, null);
                }
            }

            return item;
        }


        /// <summary>
        /// Builds typed entities from the engine's own GetData. It has no progress reporting or
        /// cancellation, unlike GetEntityData.
        /// </summary>
        public IEnumerable<T> GetData<T>(Company company, string query) where T : new()
        {
            
            // Calls the abstract, engine-specific overload rather than Motor, so the company and
            // engine decide where the data comes from.
            var datatable = GetData(company, query);
            var results = new List<T>();
            foreach (DataRow row in datatable.Rows)
            {
                results.Add(ConvertToEntity<T>(row));
            }           
            return results;
        }
    }
}
