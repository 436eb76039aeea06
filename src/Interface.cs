/*
 * Provides the console user interface. AplicacaoTela opens the SQLite connection into Infra's
 * shared static and closes it on Dispose, so business classes must be created while it is alive.
 * Tela drives everything through System.Console: ControlaMenu loops over a Menu of ItemMenu
 * entries and passes the menu's parameter to the chosen action, Ler and Confirma read single
 * values, and ImprimeLista prints rows in aligned, paged columns and returns the picked index.
 * Because all reads and writes go through Console, redirecting its input and output replays a
 * whole session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mono.Data.Sqlite;

namespace Altavex.Lannorel.Pxcoiexn.Interface
{
    public class AplicacaoTela : IDisposable
    {
        public AplicacaoTela(string caminho)
        {
            // Sets the shared connection that every later InstanciarRN call passes to the business
            // classes.
            Infra.Conexao = new SqliteConnection("Data Source=" + caminho);
            Infra.Conexao.Open();
        }

        public void Dispose()
        {
            Infra.Conexao.Dispose();
        }
    }

    public class Menu
    {
        public Menu(ItemMenu[] itens, object parametro)
        {
            Itens = itens;
            Parametro = parametro;
        }

        public ItemMenu[] Itens { get; private set; }
        public object Parametro { get; private set; }
    }

    public class ItemMenu
    {
        public ItemMenu(KeyValuePair<int, string> opcao, Action<object> acao, bool sair, bool separador = false)
        {
            Opcao = opcao;
            Acao = acao;
            Sair = sair;
            Separador = separador;
        }

        public KeyValuePair<int, string> Opcao { get; private set; }
        public Action<object> Acao { get; private set; }
        public bool Sair { get; private set; }
        public bool Separador { get; private set; }
    }

    public class CabecalhoLista
    {
        public CabecalhoLista(string titulo)
        {
            Titulo = titulo;
        }

        public string Titulo { get; private set; }
    }

    public class LinhaLista
    {
        public List<string> Celulas { get; } = new List<string>();
    }

    public static class Tela
    {
        /// <summary>
        /// Shows the menu and runs the chosen item's handler, until the exit item is chosen or
        /// the input ends.
        /// </summary>
        public static void ControlaMenu(string titulo, Menu menu)
        {
            while (true)
            {
                System.Console.WriteLine(titulo);
                foreach (ItemMenu item in menu.Itens)
                {
                    // Each item shows as its key and text, such as "1 - Listar", and items marked
                    // as separators are followed by a dashed line of 20 characters.
                    System.Console.WriteLine("{0} - {1}", item.Opcao.Key, item.Opcao.Value);
                    if (item.Separador)
                    {
                        System.Console.WriteLine(new String('-', 20));
                    }
                }
                System.Console.Write("Opção: ");
                string linha = System.Console.ReadLine();
                // The choice matches the key's exact text, so " 1" or "01" do not select item 1.
                ItemMenu escolhido = menu.Itens.FirstOrDefault(i => i.Opcao.Key.ToString() == linha);
                // ReadLine returns null at end of input, which ends the loop like an exit item, so
                // redirected input with no final exit choice still returns.
                if (linha == null || escolhido != null && escolhido.Sair)
                {
                    return;
                }
                if (escolhido == null)
                {
                    // An unknown choice just reprints the menu on the next pass.
                    System.Console.WriteLine("Opção inválida: {0}", linha);
                }
                else
                {
                    escolhido.Acao(menu.Parametro);
                }
            }
        }

        /// <summary>
        /// Reads a line as a field of type T; an empty line gives a field with no content.
        /// </summary>
        public static Campo<T> Ler<T>(string mensagem)
        {
            System.Console.Write(mensagem);
            string linha = System.Console.ReadLine();
            // An empty line, or end of input, yields an unset Campo rather than a conversion
            // error.
            if (String.IsNullOrEmpty(linha))
            {
                return new Campo<T>();
            }
            // Text that does not convert, such as "abc" for a double, throws a FormatException to
            // the caller.
            return new Campo<T>((T)Convert.ChangeType(linha, typeof(T)));
        }

        public static bool Confirma(string pergunta)
        {
            System.Console.Write("{0} (S/N) ", pergunta);
            // Only S or s counts as yes; any other answer, an empty line or end of input counts as
            // no.
            return String.Equals(System.Console.ReadLine(), "S", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Shows the rows numbered from 1, a page at a time, and returns the index of the row
        /// picked, or -1 when the last page goes by with no pick.
        /// </summary>
        public static int ImprimeLista(string titulo, CabecalhoLista[] cabecalhos, List<LinhaLista> linhas, int linhasPorPagina = int.MaxValue)
        {
            // Each column is as wide as its longest cell or its title. Every row must have at
            // least as many cells as there are headers.
            int[] larguras = cabecalhos.Select((c, i) => linhas.Select(l => l.Celulas[i].Length).Concat(new[] { c.Titulo.Length }).Max()).ToArray();
            // The number column fits the largest row number plus one space, so 21 rows make it 3
            // characters wide.
            int largura = linhas.Count.ToString().Length + 1;
            Func<string, IEnumerable<string>, string> formata = (numero, celulas) =>
                numero.PadRight(largura) + String.Join("  ", celulas.Select((c, j) => c.PadRight(larguras[j])));
            int inicio = 0;
            while (true)
            {
                System.Console.WriteLine(titulo);
                System.Console.WriteLine(formata(String.Empty, cabecalhos.Select(c => c.Titulo)));
                // Comparing i - inicio with the page size, rather than adding inicio to it, avoids
                // overflow when the default int.MaxValue shows all rows on one page.
                for (int i = inicio; i < linhas.Count && i - inicio < linhasPorPagina; i++)
                {
                    System.Console.WriteLine(formata((i + 1).ToString(), linhas[i].Celulas));
                }
                System.Console.Write("Informe o número do item, ou tecle ENTER para continuar: ");
                string linha = System.Console.ReadLine();
                int numero;
                if (String.IsNullOrEmpty(linha))
                {
                    // ENTER moves to the next page, and passing the end returns -1 without
                    // reprinting. With 21 rows and 20 per page, the second ENTER returns.
                    inicio += linhasPorPagina;
                    if (inicio >= linhas.Count)
                    {
                        return -1;
                    }
                }
                else if (int.TryParse(linha, out numero) && numero >= 1 && numero <= linhas.Count)
                {
                    return numero - 1;
                }
                else
                {
                    // Text or an out-of-range number reprints the same page.
                    System.Console.WriteLine("Item inválido: {0}", linha);
                }
            }
        }
    }
}
