// Stand-in for the game server: the shop's paths (resources for gold, chests, in-app purchases, VIP subscriptions, ad rewards).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Dranera.PocketTroopers.Common;
using Dranera.PocketTroopers.Common.Configuration;
using Dranera.PocketTroopers.Communication;
using Dranera.PocketTroopers.Communication.DataTransferObjects;

namespace GameServer
{
    /// <summary>
    /// PUT /api/shop/buy/resource/product/{id}, PUT /api/shop/buy/resource/{type}/{amount}, POST /api/chests/supply/{id},
    /// POST /api/chests/open/{quality}, POST /api/shop/purchase, PUT /api/shop/buy/vipsubscription/{id},
    /// PUT /api/players/vipsubscription/synchronize and POST /api/ads/reward/gold/{provider}. Prices and contents
    /// come from the configuration; gold that an account earns is multiplied by its gold multiplier.
    /// </summary>
    public static class ShopRoutes
    {
        /// <summary>The order ids of the store receipts already confirmed: each is credited once.</summary>
        private static readonly HashSet<string> ConfirmedOrders = new HashSet<string>();

        public static void Register(GameServerHost host)
        {
            host.Routes.Add("PUT", "/api/shop/buy/resource/product/{id}", request => BaseRoutes.Authorized(host, request, BuyResourceProduct));
            host.Routes.Add("PUT", "/api/shop/buy/resource/{type}/{amount}", request => BaseRoutes.Authorized(host, request, BuyResource));
            host.Routes.Add("POST", "/api/chests/supply/{id}", request => BaseRoutes.Authorized(host, request, SupplyChests));
            host.Routes.Add("POST", "/api/chests/open/{quality}", request => BaseRoutes.Authorized(host, request, OpenChest));
            host.Routes.Add("POST", "/api/shop/purchase", request => BaseRoutes.Authorized(host, request, ConfirmPurchase));
            host.Routes.Add("PUT", "/api/shop/buy/vipsubscription/{id}", request => BaseRoutes.Authorized(host, request, AddVipSubscription));
            host.Routes.Add("PUT", "/api/players/vipsubscription/synchronize", request => BaseRoutes.Authorized(host, request, SynchronizeVipSubscription));
            host.Routes.Add("POST", "/api/ads/reward/gold/{provider}", request => BaseRoutes.Authorized(host, request, ReceiveAdReward));
        }

        /// <summary>The strong box's day income, which the cash products and prices are measured in.</summary>
        private static int DayIncome(ClientConfig config, PlayerDTO player)
        {
            var level = player.MilitaryBase.Rooms.SelectMany(r => r.Improvements).First(i => i.Name == RoomImprovementName.StrongBox).Level;
            var strongBox = config.MilitaryBaseConfig.Rooms.SelectMany(r => r.ImprovementsConfig).First(i => i.Name == RoomImprovementName.StrongBox);
            return (int)Math.Round(strongBox.GetParameter(level, RoomImprovementParameterName.DayIncome));
        }

        private static ServerResponse Resources(PlayerDTO player)
        {
            return ServerResponse.Ok(new PlayerResourcesDTO { Balance = player.Money, SkillPoints = player.SkillPoints });
        }

        private static void AddResource(PlayerDTO player, ResourceType type, int amount)
        {
            if (type == ResourceType.Cash)
            {
                player.Money = player.Money + new Money(0, amount);
            }
            else
            {
                player.SkillPoints += amount;
            }
        }

        private static ServerResponse BuyResourceProduct(ClientConfig config, Account account, ServerRequest request)
        {
            var product = config.ResourceProducts.FirstOrDefault(p => string.Equals(p.Id, request.RouteValues["id"], StringComparison.OrdinalIgnoreCase));
            if (product == null)
            {
                return ServerErrors.Internal("No resource product " + request.RouteValues["id"] + ".");
            }

            var content = product.GetContent(new DefaultResourceProductContentProvider(config.BasicPricesConfig, DayIncome(config, account.Player)));
            var refused = BaseRoutes.Charge(account.Player, product.Price);
            if (refused != null)
            {
                return refused;
            }

            AddResource(account.Player, product.ResourceType, content is Money money ? money.Virtual : (int)content);
            return ServerResponse.Ok(new BuyResourceProductResponseDTO { ProductId = product.Id, Balance = account.Player.Money, SkillPoints = account.Player.SkillPoints });
        }

        /// <summary>Buys exactly the amount of cash or stars, at the gold price the client shows for it.</summary>
        private static ServerResponse BuyResource(ClientConfig config, Account account, ServerRequest request)
        {
            var type = (ResourceType)int.Parse(request.RouteValues["type"]);
            var amount = int.Parse(request.RouteValues["amount"]);
            if (amount <= 0 || (type != ResourceType.Cash && type != ResourceType.SkillPoints))
            {
                return ServerErrors.Internal("Can't buy " + amount + " of " + type + ".");
            }

            var gold = type == ResourceType.Cash
                ? config.BasicPricesConfig.GetCashPriceInGold(amount, DayIncome(config, account.Player))
                : config.BasicPricesConfig.GetSkillPointsPriceInGold(amount);
            var refused = BaseRoutes.Charge(account.Player, new Money(gold, 0));
            if (refused != null)
            {
                return refused;
            }

            AddResource(account.Player, type, amount);
            return Resources(account.Player);
        }

        /// <summary>
        /// Gives the provider's chests: free while its daily limit or its timeout allows, otherwise for its price;
        /// a provider with an availability interval sells once per interval.
        /// </summary>
        private static ServerResponse SupplyChests(ClientConfig config, Account account, ServerRequest request)
        {
            var player = account.Player;
            var id = request.RouteValues["id"];
            var providerConfig = config.ChestProvidersConfig.FirstOrDefault(p => p.Id == id);
            var provider = player.ChestProgress.ChestProviders.FirstOrDefault(p => p.Id == id);
            if (providerConfig == null || provider == null)
            {
                return ServerErrors.Internal("No chest provider " + id + ".");
            }

            var now = DateTime.UtcNow;
            var free = false;
            if (provider is DailyLimitedFreeChestProviderDTO daily)
            {
                if (daily.LastFreeCollectedAt.Date != now.Date)
                {
                    daily.FreeCollectedToday = 0;
                }

                free = daily.FreeCollectedToday < providerConfig.DailyLimitForFreeChest;
            }
            else if (provider is LimitedFreeChestProviderDTO limitedFree)
            {
                free = now - limitedFree.LastFreeCollectedAt >= providerConfig.LimitedFreeChestPaidTimeout;
            }
            else if (provider is LimitedPaidChestProviderDTO limitedPaid && now - limitedPaid.LastPurchasedAt < providerConfig.LimitedPaidChestAvailabilityInterval)
            {
                return ServerErrors.Internal("Chest provider " + id + " has no chest to sell yet.");
            }

            if (!free)
            {
                var price = providerConfig.PaidChestPrice;
                if (player.SkillPoints < price.SkillPoints)
                {
                    return ServerErrors.Internal("Not enough stars: " + price.SkillPoints + " needed.");
                }

                var refused = BaseRoutes.Charge(player, price.Money);
                if (refused != null)
                {
                    return refused;
                }

                player.SkillPoints -= price.SkillPoints;
            }

            if (provider is LimitedFreeChestProviderDTO collected && free)
            {
                collected.LastFreeCollectedAt = now;
                if (collected is DailyLimitedFreeChestProviderDTO dailyCollected)
                {
                    dailyCollected.FreeCollectedToday++;
                }
            }
            else if (provider is LimitedPaidChestProviderDTO purchased)
            {
                purchased.LastPurchasedAt = now;
            }

            var slots = player.Inventory.SlotItems;
            var slot = slots.OfType<ChestSlotItemDTO>().FirstOrDefault(s => s.ChestQuality == providerConfig.ChestQuality);
            if (slot == null)
            {
                slot = new ChestSlotItemDTO { SlotIndex = slots.Select(s => s.SlotIndex + 1).DefaultIfEmpty(0).Max(), ChestQuality = providerConfig.ChestQuality };
                slots.Add(slot);
            }

            slot.ItemsCount += providerConfig.ChestCount;
            return ServerResponse.Ok(new SupplyChestsResponseDTO { Inventory = player.Inventory, ChestProgress = player.ChestProgress, Balance = player.Money, SkillPoints = player.SkillPoints });
        }

        /// <summary>
        /// Opens one chest of the quality. The configuration says nothing of what chests hold, so the stand-in's
        /// own contents: per quality step, the cash of one gold and the stars of one gold.
        /// </summary>
        private static ServerResponse OpenChest(ClientConfig config, Account account, ServerRequest request)
        {
            var player = account.Player;
            var quality = (ChestQuality)int.Parse(request.RouteValues["quality"]);
            var slot = player.Inventory.SlotItems.OfType<ChestSlotItemDTO>().FirstOrDefault(s => s.ChestQuality == quality && s.ItemsCount > 0);
            if (slot == null)
            {
                return ServerErrors.Internal("No " + quality + " chest to open.");
            }

            slot.ItemsCount--;
            var reward = new PlayerReward
            {
                Money = new Money(0, (int)quality * config.BasicPricesConfig.CashPerGold),
                SkillPoints = (int)quality * config.BasicPricesConfig.SkillPointsPerGold,
            };
            player.Money = player.Money + reward.Money;
            player.SkillPoints += reward.SkillPoints;
            return ServerResponse.Ok(new CollectRewardOperationDTO
            {
                Rewards = new List<PlayerReward> { reward },
                Arsenal = player.Arsenal,
                VipSubscription = player.VipSubscription,
                Balance = player.Money,
                SkillPoints = player.SkillPoints,
            });
        }

        /// <summary>
        /// Credits a store receipt once: the product it names must be a configured purchase and its order new.
        /// Gold is multiplied by the account's multiplier; a multiplier purchase raises the multiplier.
        /// </summary>
        private static ServerResponse ConfirmPurchase(ClientConfig config, Account account, ServerRequest request)
        {
            var player = account.Player;
            string productId = null;
            string orderId = null;
            try
            {
                var body = ServerJson.Deserialize<PurchaseRequestDTO>(request.Body);
                using (var receipt = JsonDocument.Parse(body.PurchaseProperties[global::Constants.PurchaseRequestKeyReceiptData]))
                {
                    productId = receipt.RootElement.GetProperty("productId").GetString();
                    orderId = receipt.RootElement.GetProperty("orderId").GetString();
                }
            }
            catch (Exception)
            {
            }

            var purchase = config.Purchases.FirstOrDefault(p => p.ProductId == productId);
            if (purchase == null || string.IsNullOrEmpty(orderId))
            {
                return ServerErrors.Api(ApiErrorCode.InvalidPaymentReceipt, "The receipt names no product on sale.");
            }

            if (!ConfirmedOrders.Add(orderId))
            {
                return ServerErrors.Api(ApiErrorCode.PaymentTransactionExists, "Order " + orderId + " was credited already.");
            }

            if (purchase.ContentType == InAppPurchaseContentType.Multiplier)
            {
                player.GoldMultiplier = Math.Max(player.GoldMultiplier, purchase.GoldMultiplierContent);
            }

            player.Money = player.Money + new Money((int)Math.Round(purchase.GoldContent * player.GoldMultiplier), 0);
            if (purchase.ContentType == InAppPurchaseContentType.StarterPack)
            {
                player.PromotedPacks.IsStarterPackPurchased = true;
            }

            player.IAPCount++;
            player.IAPTotalUSD += purchase.PriceUSD;
            return ServerResponse.Ok(new IAPPurchaseDTO
            {
                IAPCount = player.IAPCount,
                IAPTotalUSD = player.IAPTotalUSD,
                GoldMultiplier = player.GoldMultiplier,
                Inventory = player.Inventory,
                PromotedPacks = player.PromotedPacks,
                Balance = player.Money,
                SkillPoints = player.SkillPoints,
            });
        }

        /// <summary>Starts or extends the subscription: a running one is extended at the discount price.</summary>
        private static ServerResponse AddVipSubscription(ClientConfig config, Account account, ServerRequest request)
        {
            var player = account.Player;
            var subscription = config.VipSubscriptionsConfig.FirstOrDefault(s => s.Id == request.RouteValues["id"]);
            if (subscription == null)
            {
                return ServerErrors.Internal("No VIP subscription " + request.RouteValues["id"] + ".");
            }

            var running = player.VipSubscription != null && player.VipSubscription.Timer != null && !player.VipSubscription.Timer.IsCompleted;
            var refused = BaseRoutes.Charge(player, running ? subscription.DiscountPrice : subscription.RegularPrice);
            if (refused != null)
            {
                return refused;
            }

            var timer = new QuickTimer();
            timer.Start(subscription.Duration + (running ? player.VipSubscription.Timer.RemainingTime : TimeSpan.Zero));
            player.VipSubscription = new VipSubscriptionDTO { Id = subscription.Id, Timer = timer };
            return VipAnswer(player);
        }

        /// <summary>Ends a subscription whose time has run out.</summary>
        private static ServerResponse SynchronizeVipSubscription(ClientConfig config, Account account, ServerRequest request)
        {
            var player = account.Player;
            if (player.VipSubscription != null && (player.VipSubscription.Timer == null || player.VipSubscription.Timer.IsCompleted))
            {
                player.VipSubscription = null;
            }

            return VipAnswer(player);
        }

        private static ServerResponse VipAnswer(PlayerDTO player)
        {
            return ServerResponse.Ok(new BuyVipSubscriptionResponseDTO { VipSubscription = player.VipSubscription, Balance = player.Money, SkillPoints = player.SkillPoints });
        }

        /// <summary>Pays the gold of a watched video (its configured amount times the gold multiplier).</summary>
        private static ServerResponse ReceiveAdReward(ClientConfig config, Account account, ServerRequest request)
        {
            var player = account.Player;
            if (!Enum.IsDefined(typeof(AdsProviderType), int.Parse(request.RouteValues["provider"])))
            {
                return ServerErrors.Internal("Unknown ads provider " + request.RouteValues["provider"] + ".");
            }

            var reward = config.AdRewardsConfig.First(r => r.Name == AdRewardName.ShowVideoAndGainGold);
            player.Money = player.Money + new Money((int)Math.Round(reward.AdRewardAmount * player.GoldMultiplier), 0);
            var state = player.AdRewards.Rewards.FirstOrDefault(r => r.Name == reward.Name);
            if (state != null)
            {
                state.NextAvailableAt = DateTime.UtcNow;
            }

            return ServerResponse.Ok(new ApplyAdRewardResponseDTO { AdRewards = player.AdRewards, Balance = player.Money, SkillPoints = player.SkillPoints });
        }
    }
}
