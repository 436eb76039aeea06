/*
 * Runs a console screen for creating, listing, changing and deleting client records. Main opens a
 * MinhaTela on a data file and calls Executar, which builds a five-option menu and hands control
 * to Tela.ControlaMenu. Each handler gets an RNCliente from Infra.InstanciarRN, builds or picks a
 * TOCliente, and calls the matching RNCliente operation. Every operation returns a Retorno whose
 * Ok flag decides which message is printed. Alterar and Excluir both list every client, let the
 * user pick a row through ImprimeLista, and then act on the client picked.
 */
using Altavex.Lannorel.Pxcbtoxn;
using System;
using System.Collections.Generic;
using Altavex.Lannorel.Pxcoiexn;
using Altavex.Lannorel.Pxcsclxn;
using Altavex.Lannorel.Pxcoiexn.Interface;

namespace Altavex.Lannorel.Pxcwclxn
{
    class MinhaTela : AplicacaoTela
    {
        public MinhaTela(string caminho) : base(caminho) {}

        public void Executar()
        {
            try
            {
                // Each option pairs a number and a label with a handler that takes an object.
                // Option 0, "Sair", is the only one with no handler and with its first flag set to
                // true.
                Menu menu = new Menu(
                    new ItemMenu[] {
                    new ItemMenu(new KeyValuePair<int, string>(1, "Listar"), Listar, false, true),
                    new ItemMenu(new KeyValuePair<int, string>(2, "Incluir"), Incluir, false),
                    new ItemMenu(new KeyValuePair<int, string>(3, "Alterar"), Alterar, false),
                    new ItemMenu(new KeyValuePair<int, string>(4, "Excluir"), Excluir, false, true),
                    new ItemMenu(new KeyValuePair<int, string>(0, "Sair"), null, true)
                    }, null);
                System.Console.ForegroundColor = ConsoleColor.White;
                // Any exception that reaches this point is caught below, which prints its message
                // and waits for a key.
                Tela.ControlaMenu("Cliente", menu);
            }
            catch (Exception ex)
            {
                System.Console.Write("Erro {0}\nTecle algo...", ex.Message);
                System.Console.ReadKey();
            }
        }

        /// <summary>
        /// Reads the four fields in a fixed order and sends the new client to RNCliente.Incluir. If
        /// reading or inclusion throws, the message is printed and the method waits for a key
        /// before returning to the menu.
        /// </summary>
        private void Incluir(object obj)
        {
            try
            {
                RNCliente rnCliente = Infra.InstanciarRN<RNCliente>();
                TOCliente toCliente = new TOCliente();
                // Tela.Ler<T> shows the prompt and returns a value of type T, so the code and the
                // phone number are read as double.
                toCliente.CodCliente = Tela.Ler<double>("Informe o conteúdo para cod_cliente: ");

                toCliente.NomeCliente = Tela.Ler<string>("Informe o conteúdo para nome_cliente: ");

                toCliente.Telefone = Tela.Ler<double>("Informe o conteúdo para telefone: ");

                toCliente.TipoPessoa = Tela.Ler<string>("Informe o conteúdo para tipo_pessoa: ");


                Retorno<int> retorno = rnCliente.Incluir(toCliente);

                if (!retorno.Ok)
                {
                    System.Console.WriteLine("Erro na inclusão: {0}", retorno.Mensagem);
                }
                else
                {
                    System.Console.WriteLine(retorno.Mensagem);
                }
            }
            catch (Exception ex)
            {
                System.Console.Write("Erro {0}", ex.Message);
                System.Console.ReadKey();
            }
        }

        /// <summary>
        /// Passes a new, unfilled TOCliente to Listar and shows the result with paging. Unlike the
        /// other handlers, this method has no try/catch of its own.
        /// </summary>
        private void Listar(object obj)
        {
            RNCliente rnCliente = Infra.InstanciarRN<RNCliente>();
            TOCliente toCliente = new TOCliente();
            Retorno<List<TOCliente>> retorno = rnCliente.Listar(toCliente);

            if (!retorno.Ok)
            {
                System.Console.WriteLine(retorno.Mensagem);
            }
            else
                ImprimeLista("Lista\n", retorno.Dados, true);
        }

        /// <summary>
        /// Builds one LinhaLista per client, with four cells in the same order as the headers. It
        /// returns the client on the row the user picked, or null if no row was picked.
        /// </summary>
        private TOCliente ImprimeLista(string titulo, List<TOCliente> listaClientes, bool paginacao)
        {
            int itemSelecionado = -1;
            CabecalhoLista[] cabecalhos = { new CabecalhoLista("CODCLIENTE"), 
											new CabecalhoLista("NOMECLIENTE"), 
											new CabecalhoLista("TELEFONE"), 
											new CabecalhoLista("TIPOPESSOA"), 
                                              };
            List<LinhaLista> listaDados = new List<LinhaLista>();
            foreach (TOCliente item in listaClientes)
            {
                LinhaLista linha = new LinhaLista();
                linha.Celulas.Add(item.CodCliente.ToString());
                linha.Celulas.Add(item.NomeCliente.ToString());
                // A phone number with no content becomes an empty cell instead of the result of
                // its ToString.
                if (!item.Telefone.TemConteudo)
                {
                    linha.Celulas.Add(String.Empty);
                }
                else
                {
                    linha.Celulas.Add(item.Telefone.ToString());
                }
                linha.Celulas.Add(item.TipoPessoa.ToString());
                listaDados.Add(linha);
            }
            if (paginacao)
            {
                // With paging on, the overload that takes 20 as an extra argument is used.
                itemSelecionado = Tela.ImprimeLista(titulo, cabecalhos, listaDados, 20);
            }
            else
            {
                itemSelecionado = Tela.ImprimeLista(titulo, cabecalhos, listaDados);
            }
            // listaDados is built in the same order as listaClientes, so the index returned for a
            // row points at the same client. For example, index 2 returns the third client. A
            // negative index means nothing was picked.
            if (itemSelecionado >= 0)
            {
                return listaClientes[itemSelecionado];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Lets the user pick a client, then builds a new TOCliente for RNCliente.Alterar. The name
        /// and phone number are read again, while the code and person type are copied from the
        /// client picked.
        /// </summary>
        private void Alterar(object obj)
        {
            try
            {
                RNCliente rnCliente = Infra.InstanciarRN<RNCliente>();
                TOCliente toCliente = new TOCliente();

                TOCliente itemConsulta;
                Retorno<List<TOCliente>> retorno = rnCliente.Listar(toCliente);
                if (!retorno.Ok)
                {
                    System.Console.WriteLine(retorno.Mensagem);
                }

                itemConsulta = ImprimeLista("Selecione um item da lista e tecle ENTER para alterar", retorno.Dados, true);
                if (itemConsulta != null)
                {
                    TOCliente toClienteAlterar;


                    toClienteAlterar = new TOCliente();
                    toClienteAlterar.TipoPessoa = itemConsulta.TipoPessoa;
                    // The code is copied, not read, so the altered record keeps the code of the
                    // row the user picked.
                    toClienteAlterar.CodCliente = itemConsulta.CodCliente;
                    toClienteAlterar.NomeCliente = Tela.Ler<string>("Informe o conteúdo para nome_cliente: ");

                    toClienteAlterar.Telefone = Tela.Ler<double>("Informe o conteúdo para telefone: ");



                    Retorno<int> retornoAlterar = rnCliente.Alterar(toClienteAlterar);

                    if (!retornoAlterar.Ok)
                    {
                        System.Console.WriteLine("Erro na alteração: {0}", retornoAlterar.Mensagem);
                    }
                    else
                    {
                        System.Console.WriteLine(retornoAlterar.Mensagem);
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.Write("Erro {0}", ex.Message);
                System.Console.ReadKey();
            }
        }

        /// <summary>
        /// Uses the same list-and-pick flow as Alterar. It asks for confirmation and then passes
        /// the client object picked from the list to RNCliente.Excluir.
        /// </summary>
        private void Excluir(object obj)
        {
            RNCliente rnCliente = null;
            try
            {
                rnCliente = Infra.InstanciarRN<RNCliente>();
                TOCliente toCliente = new TOCliente();


                TOCliente itemConsulta;
                Retorno<List<TOCliente>> retorno = rnCliente.Listar(toCliente);
                if (!retorno.Ok)
                {
                    System.Console.WriteLine(retorno.Mensagem);
                }

                itemConsulta = ImprimeLista("Selecione um item da lista e tecle ENTER para excluir", retorno.Dados, true);
                if (itemConsulta != null)
                {
                    if (Tela.Confirma("Confirma a exclusão do cliente?"))
                    {
                        Retorno<int> retornoExcluir = rnCliente.Excluir(itemConsulta);
                        if (!retornoExcluir.Ok)
                        {
                            System.Console.WriteLine("Erro na exclusão: {0}", retornoExcluir.Mensagem);
                        }
                        else
                        {
                            System.Console.WriteLine(retornoExcluir.Mensagem);
                        }
                        // Waits for a key so the result message stays on screen. This happens only
                        // after a confirmed deletion.
                        System.Console.ReadKey();
                    }
                }
            }
            catch (Exception ex)
            {
                System.Console.Write("Erro {0}", ex.Message);
                System.Console.ReadKey();
            }
        }
    }

    class Program
    {
        static void Main(string[] args)
        {
            // Sets the console buffer to 150 columns before any output is written.
            System.Console.BufferWidth = 150;
            // The using block disposes the screen once Executar returns, which requires
            // AplicacaoTela to implement IDisposable.
            using (MinhaTela tela = new MinhaTela(@"C:\soft\lannorel\data\Pxcz01da.mdb"))
            {
                tela.Executar();
            }
        }
    }
}
