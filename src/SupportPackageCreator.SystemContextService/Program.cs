/*
 * Starts an ASP.NET Core web host with controllers and Swagger generation, and runs it as a
 * Windows service when hosted that way. Settings are read before the host is built, from the path
 * after a "settings" argument or else from appsettings.json. Their "General" section goes to
 * MainFactory, which registers the application's dependencies.
 */
using System;
using System.Linq;
using SupportPackageCreator.DependencyInjection;
using SupportPackageCreator.Crosscutting.Settings;
using SupportPackageCreator.DependencyInjection.Settings;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Hosting.WindowsServices;
using SupportPackageCreator.App.Interfaces;

    internal class Program
    {
        private static void Main(string[] args)
        {
            var mainFactory = new MainFactory();
            string pathToSettings = GetPathToSettings();

            var appSettingsReader = new AppSettingsReader(pathToSettings);
            GeneralSettings settingsGeneral = appSettingsReader.GetApplicationSettingsFromConfigFile<GeneralSettings>("General");

            var builder = WebApplication.CreateBuilder(args);

            // Add services to the container.

            builder.Services.AddControllers();
            // Learn more about configuring Swagger/OpenAPI at https://aka.ms/aspnetcore/swashbuckle
            builder.Services.AddEndpointsApiExplorer();
            builder.Services.AddSwaggerGen();

            if (WindowsServiceHelpers.IsWindowsService())
            {
                builder.Host.UseWindowsService();
            }

            // This must come before Build, because services cannot be added after the app is
            // built.
            mainFactory.AddDependencies(builder.Services, settingsGeneral);

            var app = builder.Build();

            // Configure the HTTP request pipeline.

            app.MapControllers();

            app.Run();
        }

        internal static string GetPathToSettings()
        {
            // Searches the full process command line, whose first entry is the executable, so
            // "svc.exe settings cfg.json" gives index 1 and path cfg.json; the match is exact and
            // case-sensitive.
            int idOfSettings = Environment.GetCommandLineArgs().ToList().FindIndex(arg => arg.Equals("settings"));
            string pathToSettings = idOfSettings >= 0 ? Environment.GetCommandLineArgs()[idOfSettings + 1] : "appsettings.json";
            return pathToSettings;
        }
    }
