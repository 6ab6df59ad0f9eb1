#!/usr/bin/env python3
"""Example data for the ERP v10 stand-in: python3 stubs/Erp/exemplo.py [raiz]   (raiz defaults to ./erp)

Creates <raiz>/Executive/DEFAULT, <raiz>/Executive/IXRIRENID (authenticates with Ixriren ID) and
<raiz>/Professional/DEFAULT, each with plataforma.db (plataforma.sql) and the company DEMO (empresa.sql).
Users: admin/admin (may run Processamento Manual in RH in DEMO and ALFA) and consulta/consulta (may not).
"""
import os, sqlite3, sys

AQUI = os.path.dirname(os.path.abspath(__file__))
RAIZ = sys.argv[1] if len(sys.argv) > 1 else "erp"

PLATAFORMA = """
INSERT INTO Empresas VALUES ('DEMO', 'Empresa de demonstração'), ('ALFA', 'Alfa Comércio, Lda'), ('BETA', 'Beta Serviços, SA');
INSERT INTO Utilizadores VALUES ('admin', 'admin'), ('consulta', 'consulta');
INSERT INTO Permissoes VALUES ('admin', 'DEMO', 'RH', 'ProcessamentoManual'), ('admin', 'ALFA', 'RH', 'ProcessamentoManual');
INSERT INTO Modulos VALUES ('RH', '10.20.0.2045');
"""

EMPRESA = """
INSERT INTO Remuneracoes VALUES ('R01', 'Vencimento base', 'A'), ('R02', 'Subsídio de férias', 'A'),
  ('R03', 'Subsídio de Natal', 'A'), ('R04', 'Isenção de horário', 'A'), ('R10', 'Prémio de desempenho', 'A41');
INSERT INTO ParametrosRHP VALUES ('R01'), ('R02'), ('R03');
INSERT INTO Funcionarios VALUES ('F001', 'Ana Costa', '2018-03-01', NULL), ('F002', 'Bruno Dias', '2021-09-15', NULL),
  ('F003', 'Carla Reis', '2015-01-05', '2025-06-30');
"""


def cria(ficheiro, esquema, dados):
    if os.path.exists(ficheiro):
        os.remove(ficheiro)
    with sqlite3.connect(ficheiro) as bd:
        with open(os.path.join(AQUI, esquema), encoding="utf-8") as f:
            bd.executescript(f.read() + dados)
    return ficheiro


def movimentos(ficheiro):
    linhas, idlinha = [], 0
    for funcionario, vencimento, ultimo_mes, premios in [("F001", 1500.0, 12, [(3, 800.0, 800.0), (9, 600.0, 600.0)]),
                                                        ("F002", 1100.0, 12, [(6, 400.0, 250.0)]),
                                                        ("F003", 2000.0, 6, [(3, 1000.0, 1000.0)])]:
        for mes in range(1, ultimo_mes + 1):
            idlinha += 1
            linhas.append((mes, idlinha, funcionario, "R01", 2025, mes, mes, 1, vencimento, vencimento))
        for periodo, codigo, tipo in [(6, "R02", 2), (11, "R03", 3)]:
            if periodo <= ultimo_mes:
                idlinha += 1
                linhas.append((periodo, idlinha, funcionario, codigo, 2025, periodo, periodo, tipo, vencimento, vencimento))
        for mes, valor, irs in premios:
            idlinha += 1
            linhas.append((mes, idlinha, funcionario, "R10", 2025, mes, mes, 4, valor, irs))
    with sqlite3.connect(ficheiro) as bd:
        bd.executemany("INSERT INTO MovimentosFuncionarios VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?)", linhas)


for linha, instancia, ixriren in [("Executive", "DEFAULT", 0), ("Executive", "IXRIRENID", 1), ("Professional", "DEFAULT", 0)]:
    pasta = os.path.join(RAIZ, linha, instancia)
    os.makedirs(pasta, exist_ok=True)
    cria(os.path.join(pasta, "plataforma.db"), "plataforma.sql", PLATAFORMA + f"INSERT INTO Instancia VALUES ({ixriren});")
    movimentos(cria(os.path.join(pasta, "DEMO.db"), "empresa.sql", EMPRESA))
    print("instância preparada:", pasta)
