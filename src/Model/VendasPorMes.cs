/*
 * Holds one month's sales figures as a plain object with settable properties. It has a headline
 * set of six totals, thirty-one numbered slots (00 to 30) that repeat those six figures, and three
 * read-only strings that format some of the values for display. Nothing in the class computes one
 * figure from another: callers fill every property, and the formatted strings read the sales
 * fields and Data_Inicial at the moment they are read. Zerar overwrites every numeric property
 * with one and leaves Mes and Data_Inicial unchanged, so it can run at any point without altering
 * which month the object describes.
 */
namespace S9MobileViewApp.Model
{
  /// <summary>
  /// Each object carries one headline group and thirty-one numbered groups, each with the same six
  /// members. No member ties a numbered group to the headline one, so any total across the slots
  /// has to be worked out by the caller.
  /// </summary>
  public class VendasPorMes : IModelZeraValoresDemonstracao
  {
    /// <summary>
    /// Free text set by the caller. It is separate from Data_Inicial, so Mes and Mes_Resumido can
    /// differ if the two are filled from different sources.
    /// </summary>
    public string Mes { get; set; }
    /// <summary>
    /// Decimal keeps summed amounts exactly in base ten, so adding many prices keeps cent values
    /// without binary rounding drift. No sign or range is enforced, so a negative total is stored
    /// as given.
    /// </summary>
    public decimal Preco_Final_Somado { get; set; }
    /// <summary>
    /// The Vendas and Devolucoes amounts are stored apart from the combined figure, and nothing
    /// here checks that the three agree. A caller that changes one must update the others itself.
    /// </summary>
    public decimal Preco_Final_Somado_Vendas { get; set; }
    public decimal Preco_Final_Somado_Devolucoes { get; set; }
    /// <summary>
    /// Counts are 32-bit ints, so a caller adding large counts into them can pass 2,147,483,647 and
    /// overflow (wrap or throw, depending on checked context) unless it guards the sum.
    /// </summary>
    public int Quantidade { get; set; }
    /// <summary>
    /// Quantidade_Vendas is the count that Quantidade_Formatada displays. Quantidade and
    /// Quantidade_Devolucoes are never formatted by this class.
    /// </summary>
    public int Quantidade_Vendas { get; set; }
    public int Quantidade_Devolucoes { get; set; }
    /// <summary>
    /// Defaults to DateTime.MinValue when never set, and Zerar does not change it. In that state
    /// Mes_Resumido shows 01/0001.
    /// </summary>
    public System.DateTime Data_Inicial { get; set; }

    /// <summary>
    /// Formats Quantidade_Vendas with the current culture's group separator. Because the value is
    /// an int, the optional fractional placeholders never print. For example, 1234567 gives
    /// 1,234,567 under en-US and 1.234.567 under pt-BR, zero gives 0 because of the last 0
    /// placeholder, and -5 gives -5.
    /// </summary>
    public string Quantidade_Formatada => Quantidade_Vendas.ToString("###,###,###,##0.####");
    /// <summary>
    /// Pads the month to two digits and the year to four, so 15 March 2024 gives 03/2024 and the
    /// day and time are dropped. In a custom DateTime format the slash is the current culture's
    /// date separator, so a culture that uses a dash prints 03-2024.
    /// </summary>
    public string Mes_Resumido => Data_Inicial.ToString("MM/yyyy");
    /// <summary>
    /// Formats Preco_Final_Somado_Vendas with exactly two decimals, rounding any further digits,
    /// using the current culture's separators. Under en-US, 1234.5 gives 1,234.50, 10.456 gives
    /// 10.46 and zero gives 0.00. Preco_Final_Somado itself is not the value shown here.
    /// </summary>
    public string Preco_Final_Somado_Formatado => Preco_Final_Somado_Vendas.ToString("###,###,###,##0.00");

    /// <summary>
    /// Slot 00 opens thirty-one numbered groups, 00 through 30, each with the same six members as
    /// the headline group above. There is no array, index or loop over them, so code that reads
    /// slot n must name that property directly. Adding a slot means adding six properties here and
    /// six matching assignments in Zerar.
    /// </summary>
    public decimal Preco_Final_Somado_00 { get; set; }
    public decimal Preco_Final_Somado_Vendas_00 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_00 { get; set; }
    public int Quantidade_00 { get; set; }
    public int Quantidade_Vendas_00 { get; set; }
    public int Quantidade_Devolucoes_00 { get; set; }

    /// <summary>
    /// Each later slot repeats the 00 layout in the same order: combined amount, Vendas amount,
    /// Devolucoes amount, then the three counts. The same sign and overflow rules apply as for the
    /// headline fields.
    /// </summary>
    public decimal Preco_Final_Somado_01 { get; set; }
    public decimal Preco_Final_Somado_Vendas_01 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_01 { get; set; }
    public int Quantidade_01 { get; set; }
    public int Quantidade_Vendas_01 { get; set; }
    public int Quantidade_Devolucoes_01 { get; set; }

    public decimal Preco_Final_Somado_02 { get; set; }
    public decimal Preco_Final_Somado_Vendas_02 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_02 { get; set; }
    public int Quantidade_02 { get; set; }
    public int Quantidade_Vendas_02 { get; set; }
    public int Quantidade_Devolucoes_02 { get; set; }

    public decimal Preco_Final_Somado_03 { get; set; }
    public decimal Preco_Final_Somado_Vendas_03 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_03 { get; set; }
    public int Quantidade_03 { get; set; }
    public int Quantidade_Vendas_03 { get; set; }
    public int Quantidade_Devolucoes_03 { get; set; }

    public decimal Preco_Final_Somado_04 { get; set; }
    public decimal Preco_Final_Somado_Vendas_04 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_04 { get; set; }
    public int Quantidade_04 { get; set; }
    public int Quantidade_Vendas_04 { get; set; }
    public int Quantidade_Devolucoes_04 { get; set; }

    public decimal Preco_Final_Somado_05 { get; set; }
    public decimal Preco_Final_Somado_Vendas_05 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_05 { get; set; }
    public int Quantidade_05 { get; set; }
    public int Quantidade_Vendas_05 { get; set; }
    public int Quantidade_Devolucoes_05 { get; set; }

    public decimal Preco_Final_Somado_06 { get; set; }
    public decimal Preco_Final_Somado_Vendas_06 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_06 { get; set; }
    public int Quantidade_06 { get; set; }
    public int Quantidade_Vendas_06 { get; set; }
    public int Quantidade_Devolucoes_06 { get; set; }

    public decimal Preco_Final_Somado_07 { get; set; }
    public decimal Preco_Final_Somado_Vendas_07 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_07 { get; set; }
    public int Quantidade_07 { get; set; }
    public int Quantidade_Vendas_07 { get; set; }
    public int Quantidade_Devolucoes_07 { get; set; }

    public decimal Preco_Final_Somado_08 { get; set; }
    public decimal Preco_Final_Somado_Vendas_08 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_08 { get; set; }
    public int Quantidade_08 { get; set; }
    public int Quantidade_Vendas_08 { get; set; }
    public int Quantidade_Devolucoes_08 { get; set; }

    public decimal Preco_Final_Somado_09 { get; set; }
    public decimal Preco_Final_Somado_Vendas_09 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_09 { get; set; }
    public int Quantidade_09 { get; set; }
    public int Quantidade_Vendas_09 { get; set; }
    public int Quantidade_Devolucoes_09 { get; set; }

    public decimal Preco_Final_Somado_10 { get; set; }
    public decimal Preco_Final_Somado_Vendas_10 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_10 { get; set; }
    public int Quantidade_10 { get; set; }
    public int Quantidade_Vendas_10 { get; set; }
    public int Quantidade_Devolucoes_10 { get; set; }

    public decimal Preco_Final_Somado_11 { get; set; }
    public decimal Preco_Final_Somado_Vendas_11 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_11 { get; set; }
    public int Quantidade_11 { get; set; }
    public int Quantidade_Vendas_11 { get; set; }
    public int Quantidade_Devolucoes_11 { get; set; }

    public decimal Preco_Final_Somado_12 { get; set; }
    public decimal Preco_Final_Somado_Vendas_12 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_12 { get; set; }
    public int Quantidade_12 { get; set; }
    public int Quantidade_Vendas_12 { get; set; }
    public int Quantidade_Devolucoes_12 { get; set; }

    public decimal Preco_Final_Somado_13 { get; set; }
    public decimal Preco_Final_Somado_Vendas_13 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_13 { get; set; }
    public int Quantidade_13 { get; set; }
    public int Quantidade_Vendas_13 { get; set; }
    public int Quantidade_Devolucoes_13 { get; set; }

    public decimal Preco_Final_Somado_14 { get; set; }
    public decimal Preco_Final_Somado_Vendas_14 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_14 { get; set; }
    public int Quantidade_14 { get; set; }
    public int Quantidade_Vendas_14 { get; set; }
    public int Quantidade_Devolucoes_14 { get; set; }

    public decimal Preco_Final_Somado_15 { get; set; }
    public decimal Preco_Final_Somado_Vendas_15 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_15 { get; set; }
    public int Quantidade_15 { get; set; }
    public int Quantidade_Vendas_15 { get; set; }
    public int Quantidade_Devolucoes_15 { get; set; }

    public decimal Preco_Final_Somado_16 { get; set; }
    public decimal Preco_Final_Somado_Vendas_16 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_16 { get; set; }
    public int Quantidade_16 { get; set; }
    public int Quantidade_Vendas_16 { get; set; }
    public int Quantidade_Devolucoes_16 { get; set; }

    public decimal Preco_Final_Somado_17 { get; set; }
    public decimal Preco_Final_Somado_Vendas_17 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_17 { get; set; }
    public int Quantidade_17 { get; set; }
    public int Quantidade_Vendas_17 { get; set; }
    public int Quantidade_Devolucoes_17 { get; set; }

    public decimal Preco_Final_Somado_18 { get; set; }
    public decimal Preco_Final_Somado_Vendas_18 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_18 { get; set; }
    public int Quantidade_18 { get; set; }
    public int Quantidade_Vendas_18 { get; set; }
    public int Quantidade_Devolucoes_18 { get; set; }

    public decimal Preco_Final_Somado_19 { get; set; }
    public decimal Preco_Final_Somado_Vendas_19 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_19 { get; set; }
    public int Quantidade_19 { get; set; }
    public int Quantidade_Vendas_19 { get; set; }
    public int Quantidade_Devolucoes_19 { get; set; }

    public decimal Preco_Final_Somado_20 { get; set; }
    public decimal Preco_Final_Somado_Vendas_20 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_20 { get; set; }
    public int Quantidade_20 { get; set; }
    public int Quantidade_Vendas_20 { get; set; }
    public int Quantidade_Devolucoes_20 { get; set; }

    public decimal Preco_Final_Somado_21 { get; set; }
    public decimal Preco_Final_Somado_Vendas_21 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_21 { get; set; }
    public int Quantidade_21 { get; set; }
    public int Quantidade_Vendas_21 { get; set; }
    public int Quantidade_Devolucoes_21 { get; set; }

    public decimal Preco_Final_Somado_22 { get; set; }
    public decimal Preco_Final_Somado_Vendas_22 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_22 { get; set; }
    public int Quantidade_22 { get; set; }
    public int Quantidade_Vendas_22 { get; set; }
    public int Quantidade_Devolucoes_22 { get; set; }

    public decimal Preco_Final_Somado_23 { get; set; }
    public decimal Preco_Final_Somado_Vendas_23 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_23 { get; set; }
    public int Quantidade_23 { get; set; }
    public int Quantidade_Vendas_23 { get; set; }
    public int Quantidade_Devolucoes_23 { get; set; }

    public decimal Preco_Final_Somado_24 { get; set; }
    public decimal Preco_Final_Somado_Vendas_24 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_24 { get; set; }
    public int Quantidade_24 { get; set; }
    public int Quantidade_Vendas_24 { get; set; }
    public int Quantidade_Devolucoes_24 { get; set; }

    public decimal Preco_Final_Somado_25 { get; set; }
    public decimal Preco_Final_Somado_Vendas_25 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_25 { get; set; }
    public int Quantidade_25 { get; set; }
    public int Quantidade_Vendas_25 { get; set; }
    public int Quantidade_Devolucoes_25 { get; set; }

    public decimal Preco_Final_Somado_26 { get; set; }
    public decimal Preco_Final_Somado_Vendas_26 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_26 { get; set; }
    public int Quantidade_26 { get; set; }
    public int Quantidade_Vendas_26 { get; set; }
    public int Quantidade_Devolucoes_26 { get; set; }

    public decimal Preco_Final_Somado_27 { get; set; }
    public decimal Preco_Final_Somado_Vendas_27 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_27 { get; set; }
    public int Quantidade_27 { get; set; }
    public int Quantidade_Vendas_27 { get; set; }
    public int Quantidade_Devolucoes_27 { get; set; }

    public decimal Preco_Final_Somado_28 { get; set; }
    public decimal Preco_Final_Somado_Vendas_28 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_28 { get; set; }
    public int Quantidade_28 { get; set; }
    public int Quantidade_Vendas_28 { get; set; }
    public int Quantidade_Devolucoes_28 { get; set; }

    public decimal Preco_Final_Somado_29 { get; set; }
    public decimal Preco_Final_Somado_Vendas_29 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_29 { get; set; }
    public int Quantidade_29 { get; set; }
    public int Quantidade_Vendas_29 { get; set; }
    public int Quantidade_Devolucoes_29 { get; set; }

    /// <summary>
    /// Slot 30 is the last one. The numbered range therefore has 31 positions, 00 to 30 inclusive,
    /// and a caller mapping numbers to slots has no property for 31.
    /// </summary>
    public decimal Preco_Final_Somado_30 { get; set; }
    public decimal Preco_Final_Somado_Vendas_30 { get; set; }
    public decimal Preco_Final_Somado_Devolucoes_30 { get; set; }
    public int Quantidade_30 { get; set; }
    public int Quantidade_Vendas_30 { get; set; }
    public int Quantidade_Devolucoes_30 { get; set; }

    /// <summary>
    /// Sets every numeric property to one by direct assignment: the six headline fields plus six in
    /// each of the 31 slots, 192 in total. Mes and Data_Inicial are not touched, so afterwards the
    /// formatted strings read 1, 1.00 in en-US, and whatever month Data_Inicial already held. Each
    /// assignment stands alone, so their order makes no difference. A numeric property added to the
    /// class keeps its old value through Zerar unless a line is added here as well.
    /// </summary>
    public void Zerar()
    {
      // decimal.One is the constant 1m. Setting the headline amounts first does not affect the
      // slot values set below, because no property reads another.
      Preco_Final_Somado = decimal.One;
      // This is the field Preco_Final_Somado_Formatado reads, so after this line that string gives
      // 1.00 under en-US.
      Preco_Final_Somado_Vendas = decimal.One;
      Preco_Final_Somado_Devolucoes = decimal.One;
      // Counts are set with the int literal 1. Quantidade_Formatada then reads Quantidade_Vendas
      // as 1 and prints 1.
      Quantidade = 1;
      Quantidade_Vendas = 1;
      Quantidade_Devolucoes = 1;

      // Slot assignments follow the same six-line pattern for each number from 00 through 30,
      // matching the declaration order. Skipping a number here would leave that slot with its
      // earlier values while every other slot reads one.
      Preco_Final_Somado_00 = decimal.One;
      Preco_Final_Somado_Vendas_00 = decimal.One;
      Preco_Final_Somado_Devolucoes_00 = decimal.One;
      Quantidade_00 = 1;
      Quantidade_Vendas_00 = 1;
      Quantidade_Devolucoes_00 = 1;

      Preco_Final_Somado_01 = decimal.One;
      Preco_Final_Somado_Vendas_01 = decimal.One;
      Preco_Final_Somado_Devolucoes_01 = decimal.One;
      Quantidade_01 = 1;
      Quantidade_Vendas_01 = 1;
      Quantidade_Devolucoes_01 = 1;

      Preco_Final_Somado_02 = decimal.One;
      Preco_Final_Somado_Vendas_02 = decimal.One;
      Preco_Final_Somado_Devolucoes_02 = decimal.One;
      Quantidade_02 = 1;
      Quantidade_Vendas_02 = 1;
      Quantidade_Devolucoes_02 = 1;

      Preco_Final_Somado_03 = decimal.One;
      Preco_Final_Somado_Vendas_03 = decimal.One;
      Preco_Final_Somado_Devolucoes_03 = decimal.One;
      Quantidade_03 = 1;
      Quantidade_Vendas_03 = 1;
      Quantidade_Devolucoes_03 = 1;

      Preco_Final_Somado_04 = decimal.One;
      Preco_Final_Somado_Vendas_04 = decimal.One;
      Preco_Final_Somado_Devolucoes_04 = decimal.One;
      Quantidade_04 = 1;
      Quantidade_Vendas_04 = 1;
      Quantidade_Devolucoes_04 = 1;

      Preco_Final_Somado_05 = decimal.One;
      Preco_Final_Somado_Vendas_05 = decimal.One;
      Preco_Final_Somado_Devolucoes_05 = decimal.One;
      Quantidade_05 = 1;
      Quantidade_Vendas_05 = 1;
      Quantidade_Devolucoes_05 = 1;

      Preco_Final_Somado_06 = decimal.One;
      Preco_Final_Somado_Vendas_06 = decimal.One;
      Preco_Final_Somado_Devolucoes_06 = decimal.One;
      Quantidade_06 = 1;
      Quantidade_Vendas_06 = 1;
      Quantidade_Devolucoes_06 = 1;

      Preco_Final_Somado_07 = decimal.One;
      Preco_Final_Somado_Vendas_07 = decimal.One;
      Preco_Final_Somado_Devolucoes_07 = decimal.One;
      Quantidade_07 = 1;
      Quantidade_Vendas_07 = 1;
      Quantidade_Devolucoes_07 = 1;

      Preco_Final_Somado_08 = decimal.One;
      Preco_Final_Somado_Vendas_08 = decimal.One;
      Preco_Final_Somado_Devolucoes_08 = decimal.One;
      Quantidade_08 = 1;
      Quantidade_Vendas_08 = 1;
      Quantidade_Devolucoes_08 = 1;

      Preco_Final_Somado_09 = decimal.One;
      Preco_Final_Somado_Vendas_09 = decimal.One;
      Preco_Final_Somado_Devolucoes_09 = decimal.One;
      Quantidade_09 = 1;
      Quantidade_Vendas_09 = 1;
      Quantidade_Devolucoes_09 = 1;

      Preco_Final_Somado_10 = decimal.One;
      Preco_Final_Somado_Vendas_10 = decimal.One;
      Preco_Final_Somado_Devolucoes_10 = decimal.One;
      Quantidade_10 = 1;
      Quantidade_Vendas_10 = 1;
      Quantidade_Devolucoes_10 = 1;

      Preco_Final_Somado_11 = decimal.One;
      Preco_Final_Somado_Vendas_11 = decimal.One;
      Preco_Final_Somado_Devolucoes_11 = decimal.One;
      Quantidade_11 = 1;
      Quantidade_Vendas_11 = 1;
      Quantidade_Devolucoes_11 = 1;

      Preco_Final_Somado_12 = decimal.One;
      Preco_Final_Somado_Vendas_12 = decimal.One;
      Preco_Final_Somado_Devolucoes_12 = decimal.One;
      Quantidade_12 = 1;
      Quantidade_Vendas_12 = 1;
      Quantidade_Devolucoes_12 = 1;

      Preco_Final_Somado_13 = decimal.One;
      Preco_Final_Somado_Vendas_13 = decimal.One;
      Preco_Final_Somado_Devolucoes_13 = decimal.One;
      Quantidade_13 = 1;
      Quantidade_Vendas_13 = 1;
      Quantidade_Devolucoes_13 = 1;

      Preco_Final_Somado_14 = decimal.One;
      Preco_Final_Somado_Vendas_14 = decimal.One;
      Preco_Final_Somado_Devolucoes_14 = decimal.One;
      Quantidade_14 = 1;
      Quantidade_Vendas_14 = 1;
      Quantidade_Devolucoes_14 = 1;

      Preco_Final_Somado_15 = decimal.One;
      Preco_Final_Somado_Vendas_15 = decimal.One;
      Preco_Final_Somado_Devolucoes_15 = decimal.One;
      Quantidade_15 = 1;
      Quantidade_Vendas_15 = 1;
      Quantidade_Devolucoes_15 = 1;

      Preco_Final_Somado_16 = decimal.One;
      Preco_Final_Somado_Vendas_16 = decimal.One;
      Preco_Final_Somado_Devolucoes_16 = decimal.One;
      Quantidade_16 = 1;
      Quantidade_Vendas_16 = 1;
      Quantidade_Devolucoes_16 = 1;

      Preco_Final_Somado_17 = decimal.One;
      Preco_Final_Somado_Vendas_17 = decimal.One;
      Preco_Final_Somado_Devolucoes_17 = decimal.One;
      Quantidade_17 = 1;
      Quantidade_Vendas_17 = 1;
      Quantidade_Devolucoes_17 = 1;

      Preco_Final_Somado_18 = decimal.One;
      Preco_Final_Somado_Vendas_18 = decimal.One;
      Preco_Final_Somado_Devolucoes_18 = decimal.One;
      Quantidade_18 = 1;
      Quantidade_Vendas_18 = 1;
      Quantidade_Devolucoes_18 = 1;

      Preco_Final_Somado_19 = decimal.One;
      Preco_Final_Somado_Vendas_19 = decimal.One;
      Preco_Final_Somado_Devolucoes_19 = decimal.One;
      Quantidade_19 = 1;
      Quantidade_Vendas_19 = 1;
      Quantidade_Devolucoes_19 = 1;

      Preco_Final_Somado_20 = decimal.One;
      Preco_Final_Somado_Vendas_20 = decimal.One;
      Preco_Final_Somado_Devolucoes_20 = decimal.One;
      Quantidade_20 = 1;
      Quantidade_Vendas_20 = 1;
      Quantidade_Devolucoes_20 = 1;

      Preco_Final_Somado_21 = decimal.One;
      Preco_Final_Somado_Vendas_21 = decimal.One;
      Preco_Final_Somado_Devolucoes_21 = decimal.One;
      Quantidade_21 = 1;
      Quantidade_Vendas_21 = 1;
      Quantidade_Devolucoes_21 = 1;

      Preco_Final_Somado_22 = decimal.One;
      Preco_Final_Somado_Vendas_22 = decimal.One;
      Preco_Final_Somado_Devolucoes_22 = decimal.One;
      Quantidade_22 = 1;
      Quantidade_Vendas_22 = 1;
      Quantidade_Devolucoes_22 = 1;

      Preco_Final_Somado_23 = decimal.One;
      Preco_Final_Somado_Vendas_23 = decimal.One;
      Preco_Final_Somado_Devolucoes_23 = decimal.One;
      Quantidade_23 = 1;
      Quantidade_Vendas_23 = 1;
      Quantidade_Devolucoes_23 = 1;

      Preco_Final_Somado_24 = decimal.One;
      Preco_Final_Somado_Vendas_24 = decimal.One;
      Preco_Final_Somado_Devolucoes_24 = decimal.One;
      Quantidade_24 = 1;
      Quantidade_Vendas_24 = 1;
      Quantidade_Devolucoes_24 = 1;

      Preco_Final_Somado_25 = decimal.One;
      Preco_Final_Somado_Vendas_25 = decimal.One;
      Preco_Final_Somado_Devolucoes_25 = decimal.One;
      Quantidade_25 = 1;
      Quantidade_Vendas_25 = 1;
      Quantidade_Devolucoes_25 = 1;

      Preco_Final_Somado_26 = decimal.One;
      Preco_Final_Somado_Vendas_26 = decimal.One;
      Preco_Final_Somado_Devolucoes_26 = decimal.One;
      Quantidade_26 = 1;
      Quantidade_Vendas_26 = 1;
      Quantidade_Devolucoes_26 = 1;

      Preco_Final_Somado_27 = decimal.One;
      Preco_Final_Somado_Vendas_27 = decimal.One;
      Preco_Final_Somado_Devolucoes_27 = decimal.One;
      Quantidade_27 = 1;
      Quantidade_Vendas_27 = 1;
      Quantidade_Devolucoes_27 = 1;

      Preco_Final_Somado_28 = decimal.One;
      Preco_Final_Somado_Vendas_28 = decimal.One;
      Preco_Final_Somado_Devolucoes_28 = decimal.One;
      Quantidade_28 = 1;
      Quantidade_Vendas_28 = 1;
      Quantidade_Devolucoes_28 = 1;

      Preco_Final_Somado_29 = decimal.One;
      Preco_Final_Somado_Vendas_29 = decimal.One;
      Preco_Final_Somado_Devolucoes_29 = decimal.One;
      Quantidade_29 = 1;
      Quantidade_Vendas_29 = 1;
      Quantidade_Devolucoes_29 = 1;

      // Slot 30 is the final group written. After these six lines no numeric property in the class
      // keeps its earlier value, while the Mes text and the Data_Inicial date are exactly as they
      // were before the call.
      Preco_Final_Somado_30 = decimal.One;
      Preco_Final_Somado_Vendas_30 = decimal.One;
      Preco_Final_Somado_Devolucoes_30 = decimal.One;
      Quantidade_30 = 1;
      Quantidade_Vendas_30 = 1;
      Quantidade_Devolucoes_30 = 1;
    }
  }
}
