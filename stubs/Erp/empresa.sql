-- Stand-in for the ERP v10: schema of a company database, <raiz>/<linha>/<instância>/<empresa>.db.
CREATE TABLE Remuneracoes (Codigo TEXT PRIMARY KEY, Descricao TEXT NOT NULL, TipoRendimento TEXT NOT NULL);
CREATE TABLE ParametrosRHP (Remuneracao TEXT PRIMARY KEY);
CREATE TABLE Funcionarios (Codigo TEXT PRIMARY KEY, Nome TEXT NOT NULL, DataAdmissao TEXT NOT NULL, DataDemissao TEXT);
CREATE TABLE MovimentosFuncionarios (
    NumProc INTEGER NOT NULL, IdLinha INTEGER NOT NULL, Funcionario TEXT NOT NULL, Remuneracao TEXT NOT NULL,
    Ano INTEGER NOT NULL, Periodo INTEGER NOT NULL, MesFiscal INTEGER NOT NULL, TipoVencimento INTEGER NOT NULL,
    Valor REAL NOT NULL, ValorIrsAli REAL NOT NULL, PRIMARY KEY (NumProc, IdLinha));
