/*
 * Exercises hospitality transactions in memory: tables are opened through TransactionService with
 * a number of covers and a seating capacity, items go onto seats, and the tests read back
 * sections, split-bill seats and kitchen-sent state. Deals come from MealDeal and are checked for
 * price, minimum-selection filling, cloning and rebuilding from a saved order, where a
 * DispatchProxy answers as the remote repository and feeds the saved items back through
 * AddItemToHospTransaction. The last test reaches the web-service MenuFactory by reflection to
 * build a menu from back-office contract data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MelriVik.Mobile.POS.Core.Domain.Currencies;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain;
using MelriVik.Mobile.POS.Core.Domain.DTO.Domain.Hospitality;
using MelriVik.Mobile.POS.Core.Domain.Hospitality;
using MelriVik.Mobile.POS.Core.Domain.Hospitality.Menus;
using MelriVik.Mobile.POS.Core.Domain.Items;
using MelriVik.Mobile.POS.Core.Domain.Terminals;
using MelriVik.Mobile.POS.Core.Domain.Transactions;
using MelriVik.Mobile.POS.Core.Domain.Users;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Hospitality transactions: covers and seats, deals with their lines and modifiers.
    /// </summary>
    public class HospTransactionTests : TestHome
    {
        /// <summary>
        /// The service has no repository; these tests use only operations that work on the
        /// transaction in memory, and the saved-order test hands its own repository in.
        /// </summary>
        private readonly TransactionService service = new TransactionService(null);
        /// <summary>
        /// CreateHospTransaction takes the store, its EUR currency and the user from this terminal.
        /// </summary>
        private readonly Terminal terminal = new Terminal("T1") { Store = new Store("S1") { Currency = new Currency("EUR") }, User = new User("U1") };

        /// <summary>
        /// Covers and capacity go to the table's NumberOfCovers and SeatingCapacity, which decide
        /// CoversExceedCapacity and the seat that split pay moves lines to.
        /// </summary>
        private HospTransaction NewTable(int covers, int capacity)
        {
            var table = new DiningTable("12") { Caption = "Table 12", NumberOfCovers = covers, SeatingCapacity = capacity };
            return service.CreateHospTransaction(terminal, table, new HospType("RESTAURANT"));
        }

        private SaleLine Add(HospTransaction transaction, HospItem item, int seatId)
        {
            service.AddItemToHospTransaction(transaction, item, 1, seatId);
            // The new line is taken as the last one, so this relies on the item being appended as
            // one line at the end.
            return transaction.SaleLines.Last();
        }

        /// <summary>
        /// A meal deal: its main course is a burger or a salad (+1.50), with one or two sauces at 0.30 each.
        /// The salad recipe has croutons (0.40 off when left out) and a honey dressing (0.50).
        /// </summary>
        private static Deal MealDeal()
        {
            var salad = new Recipe("SALAD") { Description = "Salad", UnitPrice = 6M };
            salad.Ingredients.Add(new Ingredient("CROUTONS") { Qty = 1, OriginalQty = 1, MaxQty = 2, PriceReductionOnExclusion = true, PriceReduction = 0.4M });
            var dressings = new ProductModifierGroup("DRESSING") { MinSelection = 1 };
            dressings.ProductModifiers.Add(new ProductModifier("DRESSING|HONEY") { Price = 0.5M, MaxQty = 1 });
            salad.RecipeLines.Add(new RecipeLine { ProductModifierGroups = { dressings } });

            var sauces = new DealModifierGroup("SAUCES") { MinSelection = 1, MaxSelection = 2 };
            sauces.DealModifiers.Add(new DealModifier("MEAL|MAIN|KETCHUP") { Price = 0.3M, MaxQty = 2 });
            sauces.DealModifiers.Add(new DealModifier("MEAL|MAIN|MAYO") { Price = 0.3M, MaxQty = 2 });

            var main = new DealLine("MEAL|MAIN")
            {
                DealLineItems = new List<DealLineItem>
                {
                    new DealLineItem("MEAL|MAIN|1") { DealLineHospItem = new Product("BURGER"), Description = "Burger" },
                    new DealLineItem("MEAL|MAIN|2") { DealLineHospItem = salad, Description = "Salad", PriceAdjustment = 1.5M }
                },
                DealModifierGroups = new List<DealModifierGroup> { sauces }
            };

            // The deal's 10 is the base price; the chosen item's PriceAdjustment and the sauces
            // add to it.
            var deal = new Deal("MEAL") { Description = "Meal", UnitPrice = 10M };
            deal.DealLines.Add(main);
            return deal;
        }

        #region Covers and seats

        [Fact]
        public void Lines_belong_to_seats_and_the_occupied_seats_are_the_sections()
        {
            var transaction = NewTable(4, 4);
            // Seat 0 holds lines for the table as a whole, as the split-pay tests below show.
            Add(transaction, new Product("SOUP"), 3);
            Add(transaction, new Product("WATER"), 0);
            Add(transaction, new Product("STEAK"), 3);

            Assert.Equal(4, transaction.NumberOfCovers);
            // Occupied seats come back ascending and once each, although seat 3 was used first and
            // twice; these seats are the sections SetUOM counts.
            Assert.Equal(new List<int> { 0, 3 }, transaction.CoverSeatUtility.OccupiedSeats);
            // Lines of one seat keep the order they were added in.
            Assert.Equal(new[] { "SOUP", "STEAK" }, transaction.GetSaleLinesForSeat(3).Select(x => x.Item.Id));
        }

        [Fact]
        public void SetUOM_picks_the_line_by_section_and_row()
        {
            var transaction = NewTable(4, 4);
            Add(transaction, new Product("WATER"), 0);
            Add(transaction, new Product("SOUP"), 3);
            var steak = Add(transaction, new Product("STEAK"), 3);

            // Section 1 is the second occupied seat, seat 3 (the sections being 0 and 3), and row
            // 1 the second line on it, so the steak gets the HALF unit, not the soup or the water.
            transaction.SetUOM(1, 1, new UnitOfMeasure("HALF"));

            Assert.Equal("HALF", steak.Item.UnitOfMeasure.Id);
        }

        [Fact]
        public void Covers_exceed_capacity_only_beyond_the_seats_of_the_table()
        {
            // 6 covers at 4 seats exceed the capacity, 4 at 4 do not, and a capacity of 0 never
            // counts as exceeded.
            Assert.True(NewTable(6, 4).CoverSeatUtility.CoversExceedCapacity);
            Assert.False(NewTable(4, 4).CoverSeatUtility.CoversExceedCapacity);
            Assert.False(NewTable(6, 0).CoverSeatUtility.CoversExceedCapacity);
        }

        [Fact]
        public void A_transaction_from_the_back_office_takes_its_table_covers_and_seats()
        {
            var transaction = NewTable(2, 4);
            var dto = new TransactionDTO { Id = "ORDER1", TableId = "7", DiningTableDescription = "Table 7", NumberOfCovers = 5, MaxSeatingCapacity = 4, HospTypeId = "DINEIN" };
            dto.itemLines.Add(new ItemLineDTO { LineNumber = 1, ItemId = "SOUP", Qty = 1, SeatId = "2" });

            // The DTO overrides the table the transaction was created with: table 7, 5 covers on 4
            // seats, and the seat id string 2 read as seat 2. SOUP has no menu behind it, so its
            // line holds an UnknownHospItem.
            transaction.BuildFromDTO(dto);

            Assert.Equal("7", transaction.TableId);
            Assert.True(transaction.CoverSeatUtility.CoversExceedCapacity);
            Assert.Equal(new List<int> { 2 }, transaction.CoverSeatUtility.OccupiedSeats);
            Assert.IsType<UnknownHospItem>(transaction.SaleLines[0].Item);
        }

        [Fact]
        public void Split_pay_of_a_guest_seat_moves_the_marked_lines_to_it_and_the_rest_off_it()
        {
            var transaction = NewTable(2, 4);
            var soup = Add(transaction, new Product("SOUP"), 1);
            var water = Add(transaction, new Product("WATER"), 0);
            var steak = Add(transaction, new Product("STEAK"), 1);

            // Seat 1 is the one paying; soup is on it, water on the table seat 0, and steak on
            // seat 1 but left unmarked.
            transaction.SplitBillSetSeatToPay(1);
            transaction.SplitBillMarkSaleLineToPay(soup);
            transaction.SplitBillMarkSaleLineToPay(water);
            // Preparing with 2 covers moves every marked line onto seat 1 and moves the unmarked
            // steak off seat 1 to seat 0.
            transaction.SplitBillPrepareForSplitPay(2);

            Assert.Equal(new[] { 1, 1, 0 }, new[] { soup.SeatId, water.SeatId, steak.SeatId });
            // The marked lines come back in the order they were marked.
            Assert.Equal(new[] { soup, water }, transaction.SplitBillGetSaleLinesMarkedToPay());
        }

        [Fact]
        public void Split_pay_of_the_table_seat_moves_the_marked_lines_to_the_seat_after_the_covers()
        {
            var transaction = NewTable(2, 4);
            var water = Add(transaction, new Product("WATER"), 0);
            var soup = Add(transaction, new Product("SOUP"), 2);

            // No seat is chosen, so the marked water on the table seat 0 goes to a new seat right
            // after the covers: with 2 covers, seat 3. Soup on seat 2 is not marked and stays.
            transaction.SplitBillMarkSaleLineToPay(water);
            transaction.SplitBillPrepareForSplitPay(2);

            Assert.Equal(3, transaction.SplitBillGetSeatToPay(2));
            Assert.Equal(new[] { 3, 2 }, new[] { water.SeatId, soup.SeatId });
        }

        #endregion

        #region Deals

        [Fact]
        public void A_deal_is_sold_at_its_price_with_the_chosen_item_and_modifiers()
        {
            var transaction = NewTable(2, 2);
            var deal = MealDeal();
            var main = deal.DealLines[0];
            // Choosing the salad adds its 1.50, and two ketchups at 0.30 add 0.60: 10 + 1.50 +
            // 0.60 = 12.10, which the sale line also carries as its net amount with tax.
            main.SelectDealLineItem(main.DealLineItems[1]);
            main.DealModifierGroups[0].DealModifiers[0].Qty = 2;

            var line = Add(transaction, deal, 1);

            Assert.Equal(12.1M, deal.FullPrice);
            Assert.Equal(12.1M, line.NetAmountWithTax.Value);
            // The description lists the chosen item with a leading dash.
            Assert.Equal("-Salad", deal.DealLinesDescription);
        }

        [Fact]
        public void A_recipe_price_takes_its_modifiers_and_left_out_ingredients_and_a_deal_takes_its_recipe_lines()
        {
            var deal = MealDeal();
            var main = deal.DealLines[0];
            var salad = (Recipe)main.DealLineItems[1].DealLineHospItem;
            main.SelectDealLineItem(main.DealLineItems[1]);
            // Leaving the croutons out takes 0.40 off and the honey dressing adds 0.50, so the
            // salad is 6 - 0.40 + 0.50 = 6.10.
            salad.Ingredients[0].Qty = 0;
            salad.RecipeLines[0].ProductModifierGroups[0].ProductModifiers[0].Qty = 1;

            Assert.Equal(6.1M, salad.FullPrice);
            // The deal line adjustment is the salad's 1.50 plus the 0.50 of the dressing on its
            // recipe line, 2.00; the crouton reduction is not part of it.
            Assert.Equal(2.0M, main.DealLinePriceAdjustment);
        }

        [Fact]
        public void Modifier_groups_short_of_their_min_selection_are_filled_in_order()
        {
            var deal = MealDeal();
            var main = deal.DealLines[0];
            var salad = (Recipe)main.DealLineItems[1].DealLineHospItem;

            // No item has been selected, yet the salad's dressing group is filled too.
            deal.SatisfyModifierGroupsMinSelectionRestrictions();

            // The sauce group needs one, so its first modifier, ketchup, gets 1 and mayo stays 0;
            // the dressing group's only modifier, honey, also gets 1.
            Assert.Equal(new[] { 1M, 0M }, main.DealModifierGroups[0].DealModifiers.Select(x => x.Qty));
            Assert.Equal(1M, salad.RecipeLines[0].ProductModifierGroups[0].ProductModifiers[0].Qty);
        }

        [Fact]
        public void A_cloned_deal_equals_its_original_until_a_choice_in_it_changes()
        {
            var deal = MealDeal();
            // Equals compares the choices in the lines, so the fresh copy equals the original
            // though it is another object.
            var copy = (Deal)deal.Clone();

            Assert.True(copy.DealLines[0].Equals(deal.DealLines[0]));

            ((Recipe)copy.DealLines[0].DealLineItems[1].DealLineHospItem).Ingredients[0].Qty = 0;

            // Changing an ingredient in the copy's salad makes the lines differ, while the
            // original's croutons stay at 1, so the clone does not share its recipes with the
            // original.
            Assert.False(copy.DealLines[0].Equals(deal.DealLines[0]));
            Assert.Equal(1M, ((Recipe)deal.DealLines[0].DealLineItems[1].DealLineHospItem).Ingredients[0].Qty);
        }

        [Fact]
        public void A_sent_line_is_unsent_again_when_a_modifier_is_chosen_after()
        {
            var transaction = NewTable(2, 2);
            var soup = new Product("SOUP");
            var texts = new ProductModifierGroup("SOUP");
            texts.TextModifiers.Add(new TextModifier("SOUP|NOSALT") { MaxQty = 1 });
            soup.ProductModifierGroups.Add(texts);
            var line = Add(transaction, soup, 1);
            // The line is marked as sent to the kitchen, so nothing is unsent yet.
            line.SetHMPOSReadOnlyFields("7", "", KitchenStatus.SENT, "", "Soup", "", "");

            Assert.False(transaction.ContainsUnsentItems);

            // The modifier is changed through the group object the product was built with; the
            // test expects the line to see this change and count as unsent again.
            texts.TextModifiers[0].Qty = 1;

            Assert.True(transaction.ContainsUnsentItems);
        }

        [Fact]
        public void A_saved_order_is_rebuilt_from_the_menu_and_keeps_what_the_menu_does_not_know()
        {
            // The menu holds the deal under DINNER and MAINS; the saved order names MEAL but
            // brings only its ids and choices.
            var menuDeal = MealDeal();
            var mobileMenu = new MobileMenu();
            mobileMenu.Menus.Add(new Menu("DINNER") { MenuNodes = { new MenuGroupNode("MAINS") { MenuNodes = { new MenuItemNode("MEAL") { HospItem = menuDeal } } } } });

            var meal = new UnknownHospItem("MEAL") { IsADeal = true };
            // The saved main course chose the salad with croutons left out and two mayos, and the
            // order also has a drink line the menu's deal does not have.
            meal.DealLineDTOs.Add(new DealLineDTO
            {
                Id = "MEAL|MAIN",
                DealLineItemDTOs =
                {
                    new DealLineItemDTO { Id = "MEAL|MAIN|1", ItemId = "BURGER", Qty = 0 },
                    new DealLineItemDTO { Id = "MEAL|MAIN|2", ItemId = "SALAD", Qty = 1, KitchenStatusRO = KitchenStatus.SENT, ModifierDTOs = { new ModifierDTO { Id = "CROUTONS", IsIngredient = true, Qty = 0 } } }
                },
                DealModifierDTOs = { new ModifierDTO { Id = "MEAL|MAIN|MAYO", Qty = 2, KitchenStatusRO = KitchenStatus.SENT } }
            });
            meal.DealLineDTOs.Add(new DealLineDTO { Id = "MEAL|DRINK", DealLineItemDTOs = { new DealLineItemDTO { Id = "COLA", ItemId = "COLA", Qty = 1, KitchenStatusRO = KitchenStatus.NOT_SENT } } });
            // SPECIAL is on no menu and carries a fries modifier.
            var special = new UnknownHospItem("SPECIAL");
            special.ModifierDTOs.Add(new ModifierDTO { Id = "SIDE|FRIES", ItemId = "FRIES", Qty = 1 });

            // DispatchProxy.Create makes an object implementing the repository interface whose
            // every call goes to SavedOrder.Invoke; the proxy type derives from SavedOrder, which
            // is why the casts through object work and the properties can be set.
            var repository = DispatchProxy.Create<IRemoteTransactionRepository, SavedOrder>();
            ((SavedOrder)(object)repository).Items = new List<HospItem> { meal, special };
            ((SavedOrder)(object)repository).Service = service;

            // The service asks the repository for the saved order ORDER1 and rebuilds its lines
            // from the menu.
            var transaction = service.GetHospTransactionNewOrRemotely(repository, "ORDER1", mobileMenu, terminal, new DiningTable("12"), new HospType("RESTAURANT")).Transaction;

            var deal = Assert.IsType<Deal>(transaction.SaleLines[0].Item);
            // The deal is a copy of the menu's, so the saved choices asserted next do not touch
            // the menu, whose croutons are still 1.
            Assert.NotSame(menuDeal, deal);
            var main = deal.DealLines[0];
            Assert.Equal("MEAL|MAIN|2", main.SelectedId);
            Assert.Equal(2M, main.DealModifierGroups[0].DealModifiers[1].Qty);
            Assert.Equal(0M, ((Recipe)main.DealLineItems[1].DealLineHospItem).Ingredients[0].Qty);
            Assert.Equal(1M, ((Recipe)menuDeal.DealLines[0].DealLineItems[1].DealLineHospItem).Ingredients[0].Qty);
            // The drink line the menu does not know is kept apart in UnknownDealLines instead of
            // being dropped.
            Assert.Equal("MEAL|DRINK", Assert.Single(deal.UnknownDealLines).Id);
            Assert.True(deal.AnyUnsentModifiers);
            // 10 + 1.50 for the salad + 2 × 0.30 for the mayos = 12.10; as in the recipe test, the
            // left-out croutons do not lower the deal.
            Assert.Equal(12.1M, deal.FullPrice);

            var unknown = Assert.IsType<UnknownHospItem>(transaction.SaleLines[1].Item);
            // SPECIAL matches nothing in the menu, so it stays unknown and keeps its fries
            // modifier.
            Assert.Equal("FRIES", Assert.Single(unknown.UnknownModifiers).ItemId);
        }

        [Fact]
        public void A_menu_is_built_even_when_a_line_names_a_product_recipe_or_deal_the_back_office_did_not_send()
        {
            // Only SOUP is sent as a product; the three GONE lines name a product, a recipe and a
            // deal that the data does not contain.
            var mobilePOSMenu = new DordaVia.Contracts.Data.POS.Menu.MobilePOSMenu();
            mobilePOSMenu.Prods.Add(new DordaVia.Contracts.Data.POS.Menu.Product { Id = "SOUP", Des = "Soup", Det = "" });
            var node = new DordaVia.Contracts.Data.POS.Menu.MenuNode { Id = "STARTERS", ITN = true };
            node.Lines.Add(new DordaVia.Contracts.Data.POS.Menu.MenuNodeLine { Id = "SOUP", NodeLineType = DordaVia.Contracts.Data.POS.Menu.NodeLineType.Product });
            node.Lines.Add(new DordaVia.Contracts.Data.POS.Menu.MenuNodeLine { Id = "GONE", NodeLineType = DordaVia.Contracts.Data.POS.Menu.NodeLineType.Product });
            node.Lines.Add(new DordaVia.Contracts.Data.POS.Menu.MenuNodeLine { Id = "GONE", NodeLineType = DordaVia.Contracts.Data.POS.Menu.NodeLineType.Recipe });
            node.Lines.Add(new DordaVia.Contracts.Data.POS.Menu.MenuNodeLine { Id = "GONE", NodeLineType = DordaVia.Contracts.Data.POS.Menu.NodeLineType.Deal });
            var menu = new DordaVia.Contracts.Data.POS.Menu.Menu { Id = "DINNER", MenuNodes = { node } };

            // MenuFactory is found by its full type name in the assembly of the web-service
            // transaction repository, created with the back-office menu data and asked to build
            // the one menu.
            var factoryType = typeof(Infrastructure.Data.WS.Transactions.TransactionRepository).Assembly.GetType("MelriVik.Mobile.POS.Core.Infrastructure.Data.WS.Hospitality.Menus.MenuFactory");
            var factory = Activator.CreateInstance(factoryType, mobilePOSMenu);
            var built = (Menu)factoryType.GetMethod("BuildEntity").Invoke(factory, new object[] { menu });

            // Cast to MenuItemNode throws if any built node is of another kind, so each line must
            // become an item node; only the first has an item, with menu id DINNER, and the GONE
            // ones get none instead of failing the build.
            var items = built.MenuNodes.Cast<MenuItemNode>().ToList();
            Assert.Equal(("SOUP", "DINNER"), (items[0].HospItem.Id, items[0].HospItem.MenuId));
            Assert.All(items.Skip(1), x => Assert.Null(x.HospItem));
        }

        /// <summary>
        /// The back office's answer to a saved order: the transaction with one line per item.
        /// </summary>
        public class SavedOrder : DispatchProxy
        {
            public List<HospItem> Items { get; set; }
            public TransactionService Service { get; set; }

            /// <summary>
            /// Only GetSavedHospTransaction is answered; its second argument is the transaction to
            /// fill, and each saved item is added to it with quantity 1 on seat 1 through the same
            /// AddItemToHospTransaction the other tests use.
            /// </summary>
            protected override object Invoke(MethodInfo targetMethod, object[] args)
            {
                if (targetMethod.Name != nameof(IRemoteTransactionRepository.GetSavedHospTransaction))
                {
                    throw new NotSupportedException(targetMethod.Name);
                }

                var transaction = (HospTransaction)args[1];
                Items.ForEach(x => Service.AddItemToHospTransaction(transaction, x, 1, 1));
                // The result wraps the same transaction object the caller passed in.
                return new HospTransactionActionResult { Transaction = transaction };
            }
        }

        #endregion
    }
}
