// Stand-in for the club's REST server, run alone: dotnet run --project stubs/LadderServer -- --urls http://127.0.0.1:5080
LadderServer.ClubServer.Create(args).Run();
